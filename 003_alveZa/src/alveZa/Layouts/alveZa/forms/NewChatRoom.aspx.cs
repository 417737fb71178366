/*
 * Code-behind for a web part page whose Page_Load does nothing; the page's controls are declared
 * in its designer partial class.
 */
using System;
using Microsoft.SharePoint;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Microsoft.SharePoint.WebControls;
using Microsoft.SharePoint.WebPartPages;
using Microsoft.SharePoint.Publishing;
using System.Web.UI;

namespace alveZa.Layouts.alveZa.forms
{
    public partial class NewChatRoom : WebPartPage
    {
        protected void Page_Load(object sender, EventArgs e)
        {
           

        }
    }
}
