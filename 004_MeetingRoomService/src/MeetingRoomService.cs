/*
 * Implements the meeting-room contract with the Microsoft.Rtc collaboration library, running a
 * full blocking lifecycle for each conference operation. Each operation starts a TLS client
 * platform, establishes a user endpoint with domain credentials, issues one conference request,
 * then terminates the endpoint and shuts the platform down. The asynchronous Begin calls are made
 * synchronous by waiting on AutoResetEvents or on boolean flags that the callbacks set. Results
 * return through instance fields such as meetingUrl, isMeetingActived and currentEndPoint. Because
 * that state lives on the instance, each request needs its own object.
 */
using System;
using System.Net;
using System.ServiceModel;
using System.Threading;
using Microsoft.Rtc.Collaboration;
using Microsoft.Rtc.Collaboration.ConferenceManagement;
using Microsoft.Rtc.Signaling;

namespace MeetingRoomService
{
    /// <summary>
    /// PerCall gives every request a fresh instance, so the events, flags and result fields start
    /// at their initial values and are not shared between concurrent calls.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.PerCall)]
    public class MeetingRoomService : IMeetingRoomService
    {
        #region 接口实现方法

        /// <summary>
        /// 输入一个值，返回一个字符串，调试服务时使用
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public string GetData(int value)
        {
            return string.Format("You entered: {0}", value);
        }

        /// <summary>
        /// 输入一个CompositeType类型的参数，返回一个CompositeType类型的值，调试服务时使用
        /// </summary>
        /// <param name="composite"></param>
        /// <returns></returns>
        public CompositeType GetDataUsingDataContract(CompositeType composite)
        {
            if (composite == null)
            {
                throw new ArgumentNullException("composite");
            }
            if (composite.BoolValue)
            {
                composite.StringValue += "Suffix";
            }
            return composite;
        }

        /// <summary>
        /// 根据用户名、密码和lync服务器等信息创建一个五年的会议
        /// </summary>
        /// <param name="userName"></param>
        /// <param name="password"></param>
        /// <param name="lyncServer"></param>
        /// <param name="domain"></param>
        /// <param name="userSIP"></param>
        /// <returns></returns>
        public string CreateFiveYearMeeting(string userName, string password, string lyncServer,string domain, string userSIP)
        {
            // The userName argument carries two parts separated by '#': for "user#Board", meetName
            // is "Board" and the credential user is "user". Input without '#' throws
            // IndexOutOfRangeException here.
            string meetName = userName.Split("#".ToCharArray())[1];
            userName = userName.Split("#".ToCharArray())[0];
            // Cleared so that a value can only come from this call's scheduling callback; the
            // emptiness check after teardown relies on this.
            meetingUrl = string.Empty;
            ClientPlatformSettings platformSettings = new ClientPlatformSettings("LYNCAPPLICATION", SipTransportType.Tls);
            CollaborationPlatform platform = new CollaborationPlatform(platformSettings);
            platform.BeginStartup(platformEndStartup, platform);
            // Blocks until platformEndStartup signals. That callback sets the event in finally, so
            // even a failed startup releases this wait and execution moves on to the endpoint
            // step.
            platformStartupCompleted.WaitOne();

            // Initializing a UserEndpoint
            UserEndpointSettings settings = new UserEndpointSettings(userSIP,lyncServer);
            settings.Credential = new NetworkCredential(userName, password, domain);
            settings.AutomaticPresencePublicationEnabled = true;

            UserEndpoint endpoint = new UserEndpoint(platform, settings);
            endpoint.BeginEstablish(endpointEndEstablish, endpoint);
            // Same pattern for the endpoint: endpointEndEstablish always signals, and the
            // scheduling below assumes the endpoint is established.
            endpointInitCompleted.WaitOne();

            //Scheduling a conference 
            ConferenceScheduleInformation conferenceSchedule = new ConferenceScheduleInformation();
            conferenceSchedule.Description = "Conference";
            ConferenceParticipantInformation organizer = new ConferenceParticipantInformation(userSIP, ConferencingRole.Leader);
            // Expiry is five years from the current local time; this is the only place the
            // conference lifetime is set.
            conferenceSchedule.ExpiryTime = DateTime.Now.AddYears(5);
            conferenceSchedule.Participants.Add(organizer);
            conferenceSchedule.AccessLevel = ConferenceAccessLevel.Everyone;
            conferenceSchedule.LobbyBypass = LobbyBypass.Disabled;
            conferenceSchedule.AutomaticLeaderAssignment = AutomaticLeaderAssignment.SameEnterprise;
            // Two MCUs are requested, one for audio and video and one for chat, so the scheduled
            // conference supports both.
            ConferenceMcuInformation audioVideoMcu = new ConferenceMcuInformation("audio-video");
            ConferenceMcuInformation chatMcu = new ConferenceMcuInformation("chat");
            conferenceSchedule.Mcus.Add(audioVideoMcu);
            conferenceSchedule.Mcus.Add(chatMcu);
            // The ConferenceServices object is passed as async state so conferenceEndScheduled can
            // call EndScheduleConference on it and copy the conference's WebUrl into meetingUrl.
            endpoint.ConferenceServices.BeginScheduleConference(conferenceSchedule, conferenceEndScheduled, endpoint.ConferenceServices);                      
            conferenceScheduleCompleted.WaitOne();  
            // Teardown runs in reverse order of setup, endpoint before platform, with each
            // Begin/End pair called back to back so the method blocks until both finish.
            endpoint.EndTerminate(endpoint.BeginTerminate(null, null));
            platform.EndShutdown(platform.BeginShutdown(null, null));
            if (string.IsNullOrWhiteSpace(meetingUrl))
            {
                // The schedule callback has ended, so the address will not come.
                throw new InvalidOperationException("The conference was not scheduled or has no web address.");
            }
            
            return meetingUrl;
        }

        /// <summary>
        /// 取消一个五年之久的会议
        /// </summary>
        /// <param name="userName"></param>
        /// <param name="password"></param>
        /// <param name="lyncServer"></param>
        /// <param name="domain"></param>
        /// <param name="userSIP"></param>
        /// <param name="meetingId"></param>
        public void RemoveFiveYearMeeting(string userName, string password, string lyncServer,string domain, string userSIP,string meetingId)
        {
            // Unlike creation, userName is used here exactly as given, with no '#' splitting.
            UserEndpointSettings settings = new UserEndpointSettings(userSIP, lyncServer);
            settings.Credential = new NetworkCredential(userName, password, domain);
            settings.AutomaticPresencePublicationEnabled = true;
            ClientPlatformSettings platformSettings = new ClientPlatformSettings("LYNCAPPLICATION", SipTransportType.Tls);
            CollaborationPlatform platform = new CollaborationPlatform(platformSettings);
            platform.BeginStartup(platformEndStartup, platform);
            platformStartupCompleted.WaitOne();
            // Stored in a field rather than a local because the request callbacks receive null
            // state and read the endpoint from here.
            currentEndPoint = new UserEndpoint(platform, settings);
            currentEndPoint.BeginEstablish(endpointEndEstablish, currentEndPoint);
            endpointInitCompleted.WaitOne();
            // Reset before the request so the spin below waits for this call's callback and not
            // for an earlier value.
            executedRemoveFiveYearMeetingCallback = false;                                    
            IAsyncResult cancelResult = currentEndPoint.ConferenceServices.BeginCancelConference(meetingId, RemoveFiveYearMeetingCallback, null);
            // Spins until RemoveFiveYearMeetingCallback sets the flag; that callback only records
            // completion and does not end the request.
            while (executedRemoveFiveYearMeetingCallback == false) { }
            currentEndPoint.EndTerminate(currentEndPoint.BeginTerminate(null, null));
            platform.EndShutdown(platform.BeginShutdown(null, null));
            // Ending the saved IAsyncResult completes the cancel request and, under the Begin/End
            // pattern, surfaces any error it raised to the caller.
            currentEndPoint.ConferenceServices.EndCancelConference(cancelResult);
        }

        /// <summary>
        /// 取消五年之久会议的回调函数
        /// </summary>
        /// <param name="ar"></param>
        private void RemoveFiveYearMeetingCallback(IAsyncResult ar)
        {
            // Only marks completion; ending the request is left to RemoveFiveYearMeeting.
            executedRemoveFiveYearMeetingCallback = true;
        }

        /// <summary>
        /// 判断会议是否有效可打开
        /// </summary>
        /// <param name="sip"></param>
        /// <param name="lyncServer"></param>
        /// <param name="userName"></param>
        /// <param name="password"></param>
        /// <param name="domain"></param>
        /// <param name="meetingId"></param>
        /// <returns>返回会议的有效性</returns>
        public bool IsMeetingActived(string sip, string lyncServer,string userName, string password, string domain,string meetingId)
        {
            // Parameter order differs from the other operations: the SIP address and server come
            // before the credentials.
            UserEndpointSettings settings = new UserEndpointSettings(sip, lyncServer);
            settings.Credential = new NetworkCredential(userName, password, domain);
            settings.AutomaticPresencePublicationEnabled = true;
            ClientPlatformSettings platformSettings = new ClientPlatformSettings("LYNCAPPLICATION", SipTransportType.Tls);
            CollaborationPlatform platform = new CollaborationPlatform(platformSettings);
            platform.BeginStartup(platformEndStartup, platform);
            platformStartupCompleted.WaitOne();
            currentEndPoint = new UserEndpoint(platform, settings);
            currentEndPoint.BeginEstablish(endpointEndEstablish, currentEndPoint);
            endpointInitCompleted.WaitOne();
            executedGetConferenceCallback = false;
            
            currentEndPoint.ConferenceServices.BeginGetConference(meetingId, GetConferenceCallback, null);
            // Waits for GetConferenceCallback, which sets the flag on both success and failure, so
            // the loop ends either way.
            while (executedGetConferenceCallback == false) { }
            currentEndPoint.EndTerminate(currentEndPoint.BeginTerminate(null, null));
            platform.EndShutdown(platform.BeginShutdown(null, null));
            return isMeetingActived;
        }

        /// <summary>
        /// 查询会议的回调函数
        /// </summary>
        /// <param name="ar"></param>
        private void GetConferenceCallback(IAsyncResult ar)
        {
            try
            {
                Conference conference = currentEndPoint.ConferenceServices.EndGetConference(ar);
                // IsActive is nullable, and a missing value counts as not active.
                if(conference.IsActive.HasValue==false)
                {
                    isMeetingActived = false;
                }
                else
                    isMeetingActived = conference.IsActive.Value;
                executedGetConferenceCallback = true;
            } catch (System.Exception) {
                // On any error the flag is still set and isMeetingActived keeps its initial false,
                // so a failed lookup returns false to the caller instead of throwing.
                executedGetConferenceCallback = true;
            }
        }
        #endregion

        #region 回调函数

        private void platformEndStartup(IAsyncResult ar)
        {
            try
            {
                // The platform arrives as async state from BeginStartup; ending startup here
                // completes it before the waiting thread resumes.
                CollaborationPlatform platform = ar.AsyncState as CollaborationPlatform;
                platform.EndStartup(ar);
            }
            finally
            {
                platformStartupCompleted.Set();
            }
        }

        private void endpointEndEstablish(IAsyncResult ar)
        {
            try
            {
                UserEndpoint endpoint = ar.AsyncState as UserEndpoint;
                endpoint.EndEstablish(ar);
            }
            finally
            {
                endpointInitCompleted.Set();
            }
    }

        private void conferenceEndScheduled(IAsyncResult ar)
        {
            try
            {
                ConferenceServices conferenceServices = (ConferenceServices)ar.AsyncState;
                Conference conference = conferenceServices.EndScheduleConference(ar);
                // Reached only when scheduling succeeded; otherwise meetingUrl stays empty for the
                // check in CreateFiveYearMeeting.
                meetingUrl = conference.WebUrl;                
            }
            finally
            {
                conferenceScheduleCompleted.Set();
            }
        }
        #endregion

        #region 私有字段

        /// <summary>
        /// Auto-reset, so each WaitOne consumes exactly one Set. Each event starts unsignaled and
        /// is awaited once per operation.
        /// </summary>
        private AutoResetEvent platformStartupCompleted = new AutoResetEvent(false);
        private AutoResetEvent endpointInitCompleted = new AutoResetEvent(false);
        private AutoResetEvent conferenceScheduleCompleted = new AutoResetEvent(false);
        private string meetingUrl = string.Empty;
        /// <summary>
        /// Set only by RemoveFiveYearMeeting and IsMeetingActived; CreateFiveYearMeeting uses a
        /// local endpoint instead.
        /// </summary>
        private UserEndpoint currentEndPoint = null;
        /// <summary>
        /// Result written by GetConferenceCallback on the callback thread and read by
        /// IsMeetingActived after its spin loop ends.
        /// </summary>
        private bool isMeetingActived = false;
        private bool executedGetConferenceCallback = false;
        private bool executedRemoveFiveYearMeetingCallback = false;

        #endregion
    }
}
