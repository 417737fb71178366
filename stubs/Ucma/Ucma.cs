// Stand-in for UCMA 4.0 (Microsoft.Rtc.Collaboration), whose server, Lync Server, can't be had
// here. It holds only the types and members that MeetingRoomService uses, and keeps the
// conferences that it schedules for the life of the process, as the server would.
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading;
using Microsoft.Rtc.Collaboration.ConferenceManagement;
using Microsoft.Rtc.Signaling;

namespace Microsoft.Rtc.Signaling
{
    public enum SipTransportType
    {
        None,
        Tcp,
        Tls
    }
}

namespace Microsoft.Rtc.Collaboration
{
    public class ClientPlatformSettings
    {
        public ClientPlatformSettings(string userAgent, SipTransportType transport)
        {
        }
    }

    public class CollaborationPlatform
    {
        public CollaborationPlatform(ClientPlatformSettings platformSettings)
        {
        }

        public IAsyncResult BeginStartup(AsyncCallback userCallback, object state)
        {
            return CompletedResult.Run(() => null, userCallback, state);
        }

        public void EndStartup(IAsyncResult result)
        {
            CompletedResult.End(result);
        }
    }

    public class UserEndpointSettings
    {
        public UserEndpointSettings(string ownerUri, string serverFqdn)
        {
            OwnerUri = ownerUri;
        }

        internal string OwnerUri { get; private set; }

        public NetworkCredential Credential { get; set; }

        public bool AutomaticPresencePublicationEnabled { get; set; }
    }

    public class UserEndpoint
    {
        public UserEndpoint(CollaborationPlatform platform, UserEndpointSettings settings)
        {
            ConferenceServices = new ConferenceServices(settings.OwnerUri);
        }

        public ConferenceServices ConferenceServices { get; private set; }

        public IAsyncResult BeginEstablish(AsyncCallback userCallback, object state)
        {
            return CompletedResult.Run(() => null, userCallback, state);
        }

        public void EndEstablish(IAsyncResult result)
        {
            CompletedResult.End(result);
        }
    }

    /// <summary>
    /// An operation that has run to its end before its Begin method returns.
    /// </summary>
    internal class CompletedResult : IAsyncResult
    {
        private object result;
        private Exception failure;

        public object AsyncState { get; private set; }

        public WaitHandle AsyncWaitHandle
        {
            get { return new ManualResetEvent(true); }
        }

        public bool CompletedSynchronously
        {
            get { return true; }
        }

        public bool IsCompleted
        {
            get { return true; }
        }

        public static IAsyncResult Run(Func<object> work, AsyncCallback userCallback, object state)
        {
            CompletedResult completed = new CompletedResult();
            completed.AsyncState = state;
            try
            {
                completed.result = work();
            }
            catch (Exception e)
            {
                completed.failure = e;
            }
            if (userCallback != null)
            {
                userCallback(completed);
            }
            return completed;
        }

        public static object End(IAsyncResult result)
        {
            CompletedResult completed = (CompletedResult)result;
            if (completed.failure != null)
            {
                throw completed.failure;
            }
            return completed.result;
        }
    }
}

namespace Microsoft.Rtc.Collaboration.ConferenceManagement
{
    public enum ConferencingRole
    {
        Attendee,
        Leader
    }

    public enum ConferenceAccessLevel
    {
        Invited,
        SameEnterprise,
        Everyone
    }

    public enum LobbyBypass
    {
        Disabled,
        EnabledForGatewayParticipants
    }

    public enum AutomaticLeaderAssignment
    {
        Disabled,
        SameEnterprise,
        Everyone
    }

    public class ConferenceParticipantInformation
    {
        public ConferenceParticipantInformation(string uri, ConferencingRole role)
        {
        }
    }

    public class ConferenceMcuInformation
    {
        public ConferenceMcuInformation(string mcuType)
        {
        }
    }

    public class ConferenceScheduleInformation
    {
        public ConferenceScheduleInformation()
        {
            Participants = new List<ConferenceParticipantInformation>();
            Mcus = new List<ConferenceMcuInformation>();
        }

        public string Description { get; set; }

        public DateTime? ExpiryTime { get; set; }

        public ConferenceAccessLevel AccessLevel { get; set; }

        public LobbyBypass LobbyBypass { get; set; }

        public AutomaticLeaderAssignment AutomaticLeaderAssignment { get; set; }

        public ICollection<ConferenceParticipantInformation> Participants { get; private set; }

        public ICollection<ConferenceMcuInformation> Mcus { get; private set; }
    }

    public class Conference
    {
        internal string ConferenceId;
        internal string OrganizerUri;
        internal DateTime? ExpiryTime;

        public string WebUrl { get; internal set; }

        public bool? IsActive
        {
            get { return ExpiryTime == null || DateTime.Now < ExpiryTime.Value; }
        }
    }

    public class ConferenceServices
    {
        private static readonly Dictionary<string, Conference> conferences = new Dictionary<string, Conference>();
        private readonly string ownerUri;

        internal ConferenceServices(string ownerUri)
        {
            this.ownerUri = ownerUri;
        }

        public IAsyncResult BeginScheduleConference(ConferenceScheduleInformation information, AsyncCallback userCallback, object state)
        {
            return CompletedResult.Run(() => Schedule(information), userCallback, state);
        }

        public Conference EndScheduleConference(IAsyncResult result)
        {
            return (Conference)CompletedResult.End(result);
        }

        public IAsyncResult BeginGetConference(string conferenceId, AsyncCallback userCallback, object state)
        {
            return CompletedResult.Run(() => Find(conferenceId), userCallback, state);
        }

        public Conference EndGetConference(IAsyncResult result)
        {
            return (Conference)CompletedResult.End(result);
        }

        public IAsyncResult BeginCancelConference(string conferenceId, AsyncCallback userCallback, object state)
        {
            return CompletedResult.Run(() =>
            {
                lock (conferences)
                {
                    conferences.Remove(Find(conferenceId).ConferenceId);
                }
                return null;
            }, userCallback, state);
        }

        public void EndCancelConference(IAsyncResult result)
        {
            CompletedResult.End(result);
        }

        private Conference Schedule(ConferenceScheduleInformation information)
        {
            // sip:user@domain gives https://meet.domain/user/<conference id>
            string[] owner = ownerUri.Substring(ownerUri.IndexOf(':') + 1).Split('@');
            Conference conference = new Conference();
            conference.OrganizerUri = ownerUri;
            conference.ExpiryTime = information.ExpiryTime;
            lock (conferences)
            {
                do
                {
                    conference.ConferenceId = Guid.NewGuid().ToString("N").Substring(0, 8).ToUpperInvariant();
                }
                while (conferences.ContainsKey(conference.ConferenceId));
                conferences.Add(conference.ConferenceId, conference);
            }
            conference.WebUrl = "https://meet." + owner[1] + "/" + owner[0] + "/" + conference.ConferenceId;
            return conference;
        }

        private static Conference Find(string conferenceId)
        {
            Conference conference;
            lock (conferences)
            {
                if (conferenceId == null || !conferences.TryGetValue(conferenceId, out conference))
                {
                    throw new InvalidOperationException("Conference " + conferenceId + " does not exist.");
                }
            }
            return conference;
        }
    }
}
