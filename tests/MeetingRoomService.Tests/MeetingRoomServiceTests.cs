/*
 * Checks the meeting service through a WCF channel and through its ASMX endpoint, both under the
 * hostUrl app setting. A meeting is scheduled, reported active, removed and then reported
 * inactive, and every call must release its endpoint. The operations take the same values in
 * different orders, so each call here shows its own argument order.
 */
using System.Collections.Specialized;
using System.Configuration;
using System.Net;
using System.ServiceModel;
using System.Text;
using System.Text.RegularExpressions;
using Xunit;

namespace MeetingRoomService.Tests
{
    /// <summary>
    /// Calls 004 through the running web host (host/host.sh), with its own contract.
    /// </summary>
    public class MeetingRoomServiceTests
    {
        private const string Password = "secret";
        private const string LyncServer = "lync.contoso.com";
        private const string Domain = "contoso";
        private const string Sip = "sip:admin@contoso.com";

        private static readonly string serviceUrl = ConfigurationManager.AppSettings["hostUrl"] + "/MeetingRoomService/";

        private static IMeetingRoomService Connect()
        {
            return new ChannelFactory<IMeetingRoomService>(new BasicHttpBinding(), serviceUrl + "MeetingRoomService.svc").CreateChannel();
        }

        [Fact]
        public void ScheduledMeetingIsActiveUntilRemoved()
        {
            IMeetingRoomService service = Connect();

            string url = service.CreateFiveYearMeeting("admin#Weekly", Password, LyncServer, Domain, Sip);

            Match match = Regex.Match(url, "^https://meet\\.contoso\\.com/admin/(\\w+)$");
            Assert.True(match.Success, url);
            string meetingId = match.Groups[1].Value;
            Assert.True(service.IsMeetingActived(Sip, LyncServer, "admin", Password, Domain, meetingId));
            service.RemoveFiveYearMeeting("admin", Password, LyncServer, Domain, Sip, meetingId);
            Assert.False(service.IsMeetingActived(Sip, LyncServer, "admin", Password, Domain, meetingId));
            // An id that was never scheduled gives false, not a fault.
            Assert.False(service.IsMeetingActived(Sip, LyncServer, "admin", Password, Domain, "NEVER123"));
        }

        [Fact]
        public void EveryCallEndsItsEndpoint()
        {
            IMeetingRoomService service = Connect();
            const string sip = "sip:ann@contoso.com";

            // The server takes at most eight endpoints of one user at a time.
            for (int i = 0; i < 9; i++)
            {
                string url = service.CreateFiveYearMeeting("ann#Daily", Password, LyncServer, Domain, sip);
                string meetingId = url.Substring(url.LastIndexOf('/') + 1);
                Assert.True(service.IsMeetingActived(sip, LyncServer, "ann", Password, Domain, meetingId));
                service.RemoveFiveYearMeeting("ann", Password, LyncServer, Domain, sip, meetingId);
            }
        }

        [Fact]
        public void UserNameWithoutMeetingNameIsAFault()
        {
            // A user name without '#' is refused with a fault.
            Assert.ThrowsAny<FaultException>(() => Connect().CreateFiveYearMeeting("admin", Password, LyncServer, Domain, Sip));
        }

        [Fact]
        public void DebugOperationsEchoTheirInput()
        {
            IMeetingRoomService service = Connect();

            Assert.Equal("You entered: 7", service.GetData(7));
            Assert.Equal("Hello Suffix", service.GetDataUsingDataContract(new CompositeType { BoolValue = true }).StringValue);
            // With BoolValue false no suffix is added, which leaves "Hello " with its trailing
            // space.
            Assert.Equal("Hello ", service.GetDataUsingDataContract(new CompositeType { BoolValue = false }).StringValue);
        }

        [Fact]
        public void WebServiceAnswersOverHttp()
        {
            using (WebClient client = new WebClient())
            {
                NameValueCollection form = new NameValueCollection
                {
                    { "userName", "admin#Weekly" }, { "password", Password }, { "lyncServer", LyncServer }, { "domain", Domain }, { "userSIP", Sip }
                };
                // Posts the arguments as an HTML form to WebService1.asmx/<operation>. The reply
                // is XML with the result inside a string element, which is what the checks below
                // match.
                string meeting = Encoding.UTF8.GetString(client.UploadValues(serviceUrl + "WebService1.asmx/CreateFiveYearMeeting", form));
                string hello = Encoding.UTF8.GetString(client.UploadValues(serviceUrl + "WebService1.asmx/HelloWord", new NameValueCollection()));

                Assert.Matches(">https://meet\\.contoso\\.com/admin/\\w+</string>", meeting);
                Assert.Contains(">Hello world2</string>", hello);
            }
        }
    }
}
