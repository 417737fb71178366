/*
 * An HTTP handler whose ProcessRequest is empty, so every request gets an empty response;
 * IsReusable returns true, so one instance may serve many requests.
 */
using System.Web;
using System.Web.SessionState;
using Microsoft.SharePoint;
using System.Data.SqlClient;

namespace alveZa
{
    /// <summary>
    /// IUserPhotoHandler 的摘要说明
    /// </summary>
    public class IUserPhotoHandler : IHttpHandler
    {

        public bool IsReusable
        {
            get
            {
                return true;
            }
        }

        public void ProcessRequest(HttpContext context)
        {
        }
    }
}
