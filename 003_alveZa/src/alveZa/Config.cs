/*
 * Gives the rest of the program one shared set of settings for meeting rooms, the Lync server and
 * administrators, read from appSettings by key. The field initializers run when the static
 * instance is built on first use of Config, so each value is read once per process. A key missing
 * from appSettings leaves its field null.
 */
using System.Configuration;

namespace alveZa
{
    /// <summary>
    /// 配置信息：从应用程序的appSettings读取（生产环境中为SharePoint的web.config）
    /// </summary>
    public class Config
    {
        private static readonly Config instance = new Config();

        public static Config Instance
        {
            get
            {
                return instance;
            }
        }

        /// <summary>
        /// 超级管理员组，获得群组列表的完全控制权限
        /// </summary>
        public string supperAdminGroup = ConfigurationManager.AppSettings["supperAdminGroup"];

        public string meetingRoomServiceUrl = ConfigurationManager.AppSettings["meetingRoomServiceUrl"];

        public string sipForCreatingMeetingRoom = ConfigurationManager.AppSettings["sipForCreatingMeetingRoom"];

        public string lyncServer = ConfigurationManager.AppSettings["lyncServer"];

        public string userNameForCreatingMeetingRoom = ConfigurationManager.AppSettings["userNameForCreatingMeetingRoom"];

        public string passwordForCreatingMeetingRoom = ConfigurationManager.AppSettings["passwordForCreatingMeetingRoom"];

        public string domainName = ConfigurationManager.AppSettings["domainName"];

        public string meetingRoomURLPrefix = ConfigurationManager.AppSettings["meetingRoomURLPrefix"];
    }
}
