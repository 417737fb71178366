/*
 * Reports as JSON whether a meeting is active, asking the meeting-room service with the account,
 * server and domain held in Config, and returns the configured meeting-room URL prefix with the
 * result.
 */
using System.Web;
using System.Web.Script.Serialization;
using Microsoft.SharePoint;
using Microsoft.SharePoint.WebControls;
using Microsoft.SharePoint.WebPartPages;
using System.ServiceModel;



namespace alveZa.Layouts.alveZa
{
    public class GetConferenceMeeetingStatus : IHttpHandler
    {

        public bool IsReusable
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// A missing meetingId is passed to the service as null; a new client is created per
        /// request and the handler keeps no fields, which lets IsReusable return true.
        /// </summary>
        public void ProcessRequest(HttpContext context)
        {
            string meetingId = context.Request.QueryString["meetingId"];
            context.Response.ContentType = "application/json";
            JavaScriptSerializer jsonHelper = new JavaScriptSerializer();

            var config = Config.Instance;
            var client = Helper.GetMeetingRoomServiceClient(config.meetingRoomServiceUrl);

            var isActived = client.IsMeetingActived(config.sipForCreatingMeetingRoom,config.lyncServer,config.userNameForCreatingMeetingRoom,config.passwordForCreatingMeetingRoom,config.domainName, meetingId);
            var result = new MeetingStatusResult();
            result.isActived = isActived;
            result.meetingRoomURLPrefix = config.meetingRoomURLPrefix;

            string json = jsonHelper.Serialize(result);

            context.Response.Write(json);
            
        }
    }
}
