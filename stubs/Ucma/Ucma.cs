// Stand-in for UCMA 4.0 (Microsoft.Rtc.Collaboration), whose server, Lync Server, can't be had
// here. It holds only the types and members that MeetingRoomService uses, and keeps the
// conferences that it schedules and the endpoints that it registers for the life of the process,
// as the server would: an endpoint works only on a started platform, conference services only on
// an established endpoint, and a user has at most eight endpoints registered at once.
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
        internal readonly List<UserEndpoint> Endpoints = new List<UserEndpoint>();
        internal bool Started;

        public CollaborationPlatform(ClientPlatformSettings platformSettings)
        {
        }

        public IAsyncResult BeginStartup(AsyncCallback userCallback, object state)
        {
            return CompletedResult.Run(() =>
            {
                Started = true;
                return null;
            }, userCallback, state);
        }

        public void EndStartup(IAsyncResult result)
        {
            CompletedResult.End(result);
        }

        /// <summary>
        /// Terminates the platform's endpoints, then stops it.
        /// </summary>
        public IAsyncResult BeginShutdown(AsyncCallback userCallback, object state)
        {
            return CompletedResult.Run(() =>
            {
                Endpoints.ForEach(endpoint => endpoint.Terminate());
                Started = false;
                return null;
            }, userCallback, state);
        }

        public void EndShutdown(IAsyncResult result)
        {
            CompletedResult.End(result);
        }
    }

    public class UserEndpointSettings
    {
        /// <summary>
        /// serverFqdn is ignored in this stub; in UCMA the endpoint uses it to reach the server it
        /// registers with.
        /// </summary>
        public UserEndpointSettings(string ownerUri, string serverFqdn)
        {
            OwnerUri = ownerUri;
        }

        internal string OwnerUri { get; private set; }

        /// <summary>
        /// This stub never reads the credential, so Establish succeeds with any password, whereas a
        /// real server refuses to register an endpoint whose credential fails to authenticate.
        /// </summary>
        public NetworkCredential Credential { get; set; }

        public bool AutomaticPresencePublicationEnabled { get; set; }
    }

    public class UserEndpoint
    {
        private const int MaxEndpointsPerUser = 8;
        private static readonly Dictionary<string, int> registeredEndpoints = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
        private readonly CollaborationPlatform platform;
        private readonly string ownerUri;

        public UserEndpoint(CollaborationPlatform platform, UserEndpointSettings settings)
        {
            this.platform = platform;
            ownerUri = settings.OwnerUri;
            platform.Endpoints.Add(this);
            ConferenceServices = new ConferenceServices(this, settings.OwnerUri);
        }

        internal bool Established { get; private set; }

        public ConferenceServices ConferenceServices { get; private set; }

        /// <summary>
        /// Registers the endpoint's user, as the server does when it takes the endpoint.
        /// </summary>
        public IAsyncResult BeginEstablish(AsyncCallback userCallback, object state)
        {
            return CompletedResult.Run(() =>
            {
                if (!platform.Started)
                {
                    throw new InvalidOperationException("The platform has not been started.");
                }
                lock (registeredEndpoints)
                {
                    int count;
                    registeredEndpoints.TryGetValue(ownerUri, out count);
                    if (count >= MaxEndpointsPerUser)
                    {
                        throw new InvalidOperationException(ownerUri + " already has " + count + " registered endpoints.");
                    }
                    registeredEndpoints[ownerUri] = count + 1;
                }
                Established = true;
                return null;
            }, userCallback, state);
        }

        public void EndEstablish(IAsyncResult result)
        {
            CompletedResult.End(result);
        }

        public IAsyncResult BeginTerminate(AsyncCallback userCallback, object state)
        {
            return CompletedResult.Run(() =>
            {
                Terminate();
                return null;
            }, userCallback, state);
        }

        public void EndTerminate(IAsyncResult result)
        {
            CompletedResult.End(result);
        }

        internal void Terminate()
        {
            lock (registeredEndpoints)
            {
                if (Established)
                {
                    registeredEndpoints[ownerUri]--;
                    Established = false;
                }
            }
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

        /// <summary>
        /// Runs the work and then the callback on the caller's thread before returning, so every
        /// Begin in this stub has already finished when it returns; UCMA completes operations that
        /// reach the server later, on its own threads, and calls the callback there.
        /// </summary>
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
        private readonly UserEndpoint endpoint;
        private readonly string ownerUri;

        internal ConferenceServices(UserEndpoint endpoint, string ownerUri)
        {
            this.endpoint = endpoint;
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
            return CompletedResult.Run(() =>
            {
                EnsureEstablished();
                return Find(conferenceId);
            }, userCallback, state);
        }

        public Conference EndGetConference(IAsyncResult result)
        {
            return (Conference)CompletedResult.End(result);
        }

        public IAsyncResult BeginCancelConference(string conferenceId, AsyncCallback userCallback, object state)
        {
            return CompletedResult.Run(() =>
            {
                EnsureEstablished();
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

        /// <summary>
        /// Only ExpiryTime is taken from the schedule information; description, access level, lobby
        /// bypass, leader assignment, participants and MCUs are ignored here, while the server
        /// applies them to the conference it creates.
        /// </summary>
        private Conference Schedule(ConferenceScheduleInformation information)
        {
            // sip:user@domain gives https://meet.domain/user/<conference id>
            EnsureEstablished();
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

        private void EnsureEstablished()
        {
            if (!endpoint.Established)
            {
                throw new InvalidOperationException("The endpoint is not established.");
            }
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
