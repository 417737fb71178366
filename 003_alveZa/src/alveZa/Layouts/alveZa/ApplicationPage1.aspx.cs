/*
 * Code-behind for a SharePoint layouts application page; Page_Load is empty, so the page runs no
 * server-side logic on load.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;

using Microsoft.SharePoint;
using Microsoft.SharePoint.WebControls;
using Microsoft.SharePoint.WebPartPages;
using System.Data.SqlClient;

namespace alveZa.Layouts.alveZa
{
    public partial class ApplicationPage1 : LayoutsPageBase
    {

        protected void Page_Load(object sender, EventArgs e)
        {
        }
    }
}
