/*
 * Exposes conference creation as an ASMX web method alongside the WCF contract, forwarding the
 * same arguments to a new MeetingRoomService instance. A second method returns a fixed greeting so
 * callers can check that the endpoint responds.
 */
using System.ComponentModel;
using System.Web.Services;

namespace MeetingRoomService
{
    /// <summary>
    /// WebService1 的摘要说明
    /// </summary>
    [WebService(Namespace = "http://tempuri.org/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    [System.ComponentModel.ToolboxItem(false)]
    public class WebService1 : System.Web.Services.WebService
    {
        /// <summary>
        /// 根据用户名、密码和lync服务器等信息创建一个五年的会议
        /// </summary>
        /// <param name="userName"></param>
        /// <param name="password"></param>
        /// <param name="lyncServer"></param>
        /// <param name="domain"></param>
        /// <param name="userSIP"></param>
        /// <returns>返回一个会议的URL</returns>
        [WebMethod]
        public string CreateFiveYearMeeting(string userName, string password, string lyncServer, string domain, string userSIP)
        {
            // Created directly rather than hosted by WCF, so each web call still gets fresh events
            // and fields, and exceptions thrown there reach the web caller.
            MeetingRoomService meetingRoomService = new MeetingRoomService();
            return meetingRoomService.CreateFiveYearMeeting(userName,password,lyncServer,domain,userSIP);
        }        

        [WebMethod]
        public string HelloWord()
        {
            return "Hello world2";
        }
    }
}
