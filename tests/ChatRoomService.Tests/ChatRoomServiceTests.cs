/*
 * Drives the chat room service end to end over a BasicHttpBinding channel whose address comes from
 * the hostUrl app setting. Rooms are created, read back from the single text that GetChatRooms
 * returns, rebound to new groups and removed, and the service's log file is then read from disk.
 * Each room test takes a fresh random id, so its assertions can match only the rooms that test
 * made itself.
 */
using System;
using System.Configuration;
using System.IO;
using System.ServiceModel;
using Xunit;

namespace ChatRoomService.Tests
{
    /// <summary>
    /// Calls 001 through the running web host (host/host.sh), with its own contract.
    /// </summary>
    public class ChatRoomServiceTests
    {
        private const string Pool = "pchat.contoso.com";

        private static IChatRoomService Connect()
        {
            string url = ConfigurationManager.AppSettings["hostUrl"] + "/ChatRoomService/ChatRoomService.svc";
            return new ChannelFactory<IChatRoomService>(new BasicHttpBinding(), url).CreateChannel();
        }

        private static string NewId()
        {
            // Ids are "room" plus the first eight hex digits of a new GUID, for example
            // room3f2a9c1b.
            return "room" + Guid.NewGuid().ToString("N").Substring(0, 8);
        }

        [Fact]
        public void CreatedRoomsAreListedAndRebound()
        {
            IChatRoomService service = Connect();
            string first = NewId();
            string second = NewId();

            service.CreatePersistentChatRoom("CN=Admins1", "CN=Members1", "http://sp/" + first, Pool, "Teams", first);
            service.CreatePersistentChatRoom("CN=Admins2", "CN=Members2", "http://sp/" + second, Pool, "Projects", second);
            string rooms = service.GetChatRooms();

            // Each room appears in the listing as {Identity=pool\id; Category=...; AddIn=AddIn
            // followed by the id; Managers=...; Members=...}, with the admins group as Managers
            // and the members group as Members.
            Assert.Contains("{Identity=" + Pool + "\\" + first + "; Category=Teams; AddIn=AddIn" + first + "; Managers=CN=Admins1; Members=CN=Members1}", rooms);
            Assert.Contains("{Identity=" + Pool + "\\" + second + "; Category=Projects; AddIn=AddIn" + second + "; Managers=CN=Admins2; Members=CN=Members2}", rooms);

            service.ReBindMemebersOfChatRoom("CN=NewAdmins", "CN=NewMembers", "http://sp/" + first, Pool, "Teams", first);

            Assert.Contains(first + "; Category=Teams; AddIn=AddIn" + first + "; Managers=CN=NewAdmins; Members=CN=NewMembers}", service.GetChatRooms());
        }

        [Fact]
        public void RemovedRoomAndItsAddInCanBeCreatedAgain()
        {
            IChatRoomService service = Connect();
            string id = NewId();
            service.CreatePersistentChatRoom("CN=Admins", "CN=Members", "http://sp/" + id, Pool, "Teams", id);

            service.RemovePersistentChatRoom(Pool + "\\" + id);

            // The trailing semicolon makes the match end at the id, so it cannot hit a longer
            // identity that merely starts with this one.
            Assert.DoesNotContain(Pool + "\\" + id + ";", service.GetChatRooms());
            service.CreatePersistentChatRoom("CN=Admins", "CN=Members", "http://sp/" + id, Pool, "Teams", id);
            Assert.Contains(Pool + "\\" + id + ";", service.GetChatRooms());
        }

        [Fact]
        public void RemovingAMissingRoomIsAFaultAtOnce()
        {
            DateTime start = DateTime.Now;

            Assert.ThrowsAny<FaultException>(() => Connect().RemovePersistentChatRoom(Pool + "\\it's-missing"));
            // The fault must come back within 20 seconds rather than after a long wait.
            Assert.True(DateTime.Now - start < TimeSpan.FromSeconds(20));
        }

        [Fact]
        public void DataContractOperationAddsSuffix()
        {
            Assert.Equal("Hello Suffix", Connect().GetDataUsingDataContract(new CompositeType { BoolValue = true }).StringValue);
        }

        [Fact]
        public void CallsAreLoggedInTheApplicationFolder()
        {
            string id = NewId();
            Connect().CreatePersistentChatRoom("CN=Admins", "CN=Members", "http://sp/" + id, Pool, "Teams", id);

            // The log is read from the 001_ChatRoomService folder, reached by climbing five levels
            // from the test's output folder, in a file named after the current date as
            // yyyy_MM_dd_Log.txt.
            string folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../../001_ChatRoomService");
            string log = File.ReadAllText(Path.Combine(folder, DateTime.Now.ToString("yyyy_MM_dd") + "_Log.txt"));

            Assert.Contains("Start CreatePersistentChatRoom", log);
            Assert.Contains("roomId:" + id, log);
        }
    }
}
