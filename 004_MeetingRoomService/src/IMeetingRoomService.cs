/*
 * Defines the WCF contract for the meeting-room service. It has two echo operations for checking
 * that the service answers. It also has operations that schedule a long-lived conference and
 * return its web address, cancel a conference by id, and report whether a conference is active.
 * Every conference operation receives the caller's credentials, server and SIP address on each
 * call, so the contract keeps no session between calls.
 */
using System.Runtime.Serialization;
using System.ServiceModel;

namespace MeetingRoomService
{
    [ServiceContract]
    public interface IMeetingRoomService
    {

        /// <summary>
        /// Debug echo; the implementation formats the integer into a fixed text reply.
        /// </summary>
        [OperationContract]
        string GetData(int value);

        [OperationContract]
        CompositeType GetDataUsingDataContract(CompositeType composite);
        /// <summary>
        /// 根据用户名、密码和lync服务器等信息创建一个五年的会议
        /// </summary>
        /// <param name="userName"></param>
        /// <param name="password"></param>
        /// <param name="lyncServer"></param>
        /// <param name="userSIP"></param>
        /// <returns></returns>
        [OperationContract]
        string CreateFiveYearMeeting(string userName, string password, string lyncServer, string domain, string userSIP);

        /// <summary>
        /// 取消一个五年之久的会议
        /// </summary>
        /// <param name="userName"></param>
        /// <param name="password"></param>
        /// <param name="lyncServer"></param>
        /// <param name="domain"></param>
        /// <param name="userSIP"></param>
        /// <param name="meetingId"></param>
        [OperationContract]
        void RemoveFiveYearMeeting(string userName, string password, string lyncServer, string domain, string userSIP, string meetingId);
        
        /// <summary>
        /// 判断会议是否是可开启的
        /// </summary>
        /// <param name="sip"></param>
        /// <param name="lyncServer"></param>
        /// <param name="userName"></param>
        /// <param name="password"></param>
        /// <param name="domain"></param>
        /// <param name="meetingId"></param>
        /// <returns></returns>
        [OperationContract]
        bool IsMeetingActived(string sip, string lyncServer, string userName, string password, string domain, string meetingId);
    }

    /// <summary>
    /// Data contract used only by the echo operation. A new instance serializes as BoolValue true
    /// and StringValue "Hello ", which the service's echo turns into "Hello Suffix".
    /// </summary>
    [DataContract]
    public class CompositeType
    {
        private bool boolValue = true;
        private string stringValue = "Hello ";

        [DataMember]
        public bool BoolValue
        {
            get { return boolValue; }
            set { boolValue = value; }
        }

        [DataMember]
        public string StringValue
        {
            get { return stringValue; }
            set { stringValue = value; }
        }
    }
}
