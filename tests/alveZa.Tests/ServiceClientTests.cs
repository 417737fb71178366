/*
 * Exercises the farm solution's client side against the running host. It uses the generated
 * meeting and chat room clients that Helper makes, and it runs the GetConferenceMeeetingStatus
 * handler in process on a hand-built HttpContext. All settings come from SettingsFixture, which
 * xUnit creates once for the Settings collection before any test class in it is constructed and
 * passes to each constructor. As a result, no test reads appSettings after an HttpContext exists.
 */
using System;
using System.Configuration;
using System.IO;
using System.Threading;
using System.Web;
using alveZa.Layouts.alveZa;
using Xunit;

namespace alveZa.Tests
{
    /// <summary>
    /// Reads the settings before any test makes an HttpContext: under Mono's test host, the first
    /// HttpContext hides the test assembly's appSettings.
    /// </summary>
    public class SettingsFixture
    {
        public readonly Config Config = Config.Instance;
        public readonly string HostUrl = ConfigurationManager.AppSettings["hostUrl"];
    }

    [CollectionDefinition("Settings")]
    public class SettingsCollection : ICollectionFixture<SettingsFixture>
    {
    }

    /// <summary>
    /// Reaches 004 and 001 through the running web host (host/host.sh), as the farm solution does.
    /// </summary>
    [Collection("Settings")]
    public class ServiceClientTests
    {
        private readonly Config config;
        private readonly string hostUrl;

        public ServiceClientTests(SettingsFixture settings)
        {
            config = settings.Config;
            hostUrl = settings.HostUrl;
        }

        /// <summary>
        /// Runs the handler as if it had received a request with the query meetingId=&lt;id&gt;,
        /// and returns the JSON it writes into the StringWriter.
        /// </summary>
        private static string MeetingStatus(string meetingId)
        {
            StringWriter output = new StringWriter();
            HttpContext context = new HttpContext(new HttpRequest("", "http://sp/_layouts/alveZa/GetConferenceMeeetingStatus.ashx", "meetingId=" + meetingId), new HttpResponse(output));
            new GetConferenceMeeetingStatus().ProcessRequest(context);
            return output.ToString();
        }

        [Fact]
        public void MeetingStatusFollowsTheMeeting()
        {
            MeetingRoomServiceClient client = Helper.GetMeetingRoomServiceClient(config.meetingRoomServiceUrl);
            string url = client.CreateFiveYearMeeting("admin#Weekly", config.passwordForCreatingMeetingRoom, config.lyncServer, config.domainName, config.sipForCreatingMeetingRoom);
            Assert.StartsWith(config.meetingRoomURLPrefix, url);
            string meetingId = url.Substring(config.meetingRoomURLPrefix.Length);

            Assert.Equal("{\"isActived\":true,\"meetingRoomURLPrefix\":\"https://meet.contoso.com/admin/\"}", MeetingStatus(meetingId));
            client.RemoveFiveYearMeeting("admin", config.passwordForCreatingMeetingRoom, config.lyncServer, config.domainName, config.sipForCreatingMeetingRoom, meetingId);
            Assert.Contains("\"isActived\":false", MeetingStatus(meetingId));
            Assert.Contains("\"isActived\":false", MeetingStatus("NEVER123"));
        }

        [Fact]
        public void AsyncCallGivesItsResultThroughCompletedEvent()
        {
            // With no SynchronizationContext set, the generated client raises the Completed event
            // on a thread-pool thread instead of posting it to the context the test runs under.
            // This keeps WaitOne below from blocking the thread that must raise the event.
            SynchronizationContext.SetSynchronizationContext(null);
            MeetingRoomServiceClient client = Helper.GetMeetingRoomServiceClient(config.meetingRoomServiceUrl);
            CreateFiveYearMeetingCompletedEventArgs completed = null;
            ManualResetEvent done = new ManualResetEvent(false);
            client.CreateFiveYearMeetingCompleted += (sender, e) => { completed = e; done.Set(); };

            client.CreateFiveYearMeetingAsync("admin#Daily", config.passwordForCreatingMeetingRoom, config.lyncServer, config.domainName, config.sipForCreatingMeetingRoom);

            // The event must arrive within 30 seconds, and completed is read only after that.
            Assert.True(done.WaitOne(TimeSpan.FromSeconds(30)));
            Assert.StartsWith(config.meetingRoomURLPrefix, completed.Result);
        }

        [Fact]
        public void ChatRoomIsCreatedListedReboundAndRemoved()
        {
            ChatRoomServiceClient client = Helper.GetChatRoomServiceClient(hostUrl + "/ChatRoomService/ChatRoomService.svc");
            string id = "team" + Guid.NewGuid().ToString("N").Substring(0, 8);

            client.CreatePersistentChatRoom("CN=Owners", "CN=Team", "http://sp/" + id, "pchat.contoso.com", "Teams", id);
            Assert.Contains(id + "; Category=Teams; AddIn=AddIn" + id + "; Managers=CN=Owners; Members=CN=Team}", client.GetChatRooms());
            client.ReBindMemebersOfChatRoom("CN=NewOwners", "CN=NewTeam", "http://sp/" + id, "pchat.contoso.com", "Teams", id);
            Assert.Contains(id + "; Category=Teams; AddIn=AddIn" + id + "; Managers=CN=NewOwners; Members=CN=NewTeam}", client.GetChatRooms());
            client.RemovePersistentChatRoom("pchat.contoso.com\\" + id);
            // Once the room is removed, its random id must appear nowhere in the listing.
            Assert.DoesNotContain(id, client.GetChatRooms());
        }
    }
}
