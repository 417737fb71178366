/*
 * Builds an in-memory SharePoint site with a current user, a MeetingRecords list and a Docs
 * library, then activates a site feature by calling its receiver directly. It prints the lists and
 * the first role assignment on the 群组 list. The arguments then work as a small command language:
 * upload, tree and status set the mode for the words after them, meeting runs at once, and the
 * library tree is printed once at the end.
 */
using System;
using System.IO;
using System.Web;
using alveZa.Features.CreateChatRoomList;
using alveZa.Layouts;
using alveZa.Layouts.alveZa;
using Microsoft.SharePoint;

namespace alveZa.Example
{
    /// <summary>
    /// Does SharePoint's part on the stand-in, then calls the farm solution as SharePoint would:
    /// alveZa.Example.exe [upload FILE...] [tree FOLDER/SUBFOLDER...] [meeting] [status MEETING_ID]
    /// </summary>
    internal static class Program
    {
        private static void Main(string[] args)
        {
            SPSite site = new SPSite("http://sp");
            SPWeb web = site.RootWeb;
            web.RoleDefinitions.Add(new SPRoleDefinition { Name = "Full Control" });
            web.ListTemplates.Add(new SPListTemplate("ChatRooms", (SPListTemplateType)10001));
            web.CurrentUser = web.EnsureUser(@"contoso\admin");
            SPList records = web.Lists[web.Lists.Add("MeetingRecords", "", new SPListTemplate("MeetingRecords", (SPListTemplateType)10000))];
            SPList library = web.Lists[web.Lists.Add("Docs", "", new SPListTemplate("Documents", SPListTemplateType.DocumentLibrary))];
            library.RootFolder.SubFolders.Add("Forms");
            SPContext.Current = new SPContext(web);

            // Add returns the feature already active with this id, if there is one, and never runs
            // a receiver, so the next line calls FeatureActivated itself.
            SPFeature feature = site.Features.Add(new Guid("803f0337-3dd6-41ab-8564-bb6f1463acc5"), false, SPFeatureDefinitionScope.Site);
            new CreateChatRoomListEventReceiver().FeatureActivated(new SPFeatureReceiverProperties { Feature = feature });
            foreach (SPList list in web.Lists)
            {
                Console.WriteLine("list: " + list.Title + " (" + list.RootFolder.ServerRelativeUrl + ")");
            }
            // The list indexer throws ArgumentException when no list has this title, and the setup
            // above never creates 群组, so this line needs the receiver to have made it; [0] also
            // needs at least one role assignment on it.
            SPRoleAssignment admin = web.Lists["群组"].RoleAssignments[0];
            Console.WriteLine("role of " + admin.Member.LoginName + " on 群组: " + admin.RoleDefinitionBindings[0].Name);

            string command = null;
            bool tree = false;
            foreach (string arg in args)
            {
                if (arg == "upload" || arg == "tree" || arg == "status")
                {
                    command = arg;
                    // Once any tree word is seen, the tree is printed at the end, even if a later
                    // word changes the mode.
                    tree |= arg == "tree";
                }
                else if (arg == "meeting")
                {
                    Config config = Config.Instance;
                    string url = Helper.GetMeetingRoomServiceClient(config.meetingRoomServiceUrl).CreateFiveYearMeeting(config.userNameForCreatingMeetingRoom + "#Example", config.passwordForCreatingMeetingRoom, config.lyncServer, config.domainName, config.sipForCreatingMeetingRoom);
                    // The id is the text after the last slash of the returned URL; a URL with no
                    // slash gives -1 + 1 = 0, so the id is the whole URL.
                    Console.WriteLine("meeting: " + url + " id " + url.Substring(url.LastIndexOf('/') + 1));
                }
                else if (command == "upload")
                {
                    SPItemEventProperties properties = new SPItemEventProperties { List = records, Web = web, BeforeUrl = "MeetingRecords/" + arg };
                    new MeetingRecordsEventReceiver.MeetingRecordsEventReceiver().ItemAdding(properties);
                    Console.WriteLine("upload " + arg + ": " + (properties.Cancel ? properties.ErrorMessage : "accepted, MeetingHoster " + properties.AfterProperties["MeetingHoster"]));
                }
                else if (command == "tree")
                {
                    SPFolder folder = library.RootFolder;
                    foreach (string name in arg.Split('/'))
                    {
                        // Finds or creates each path segment in turn, so the words tree a/b a/c
                        // build one folder a that holds b and c.
                        folder = folder.SubFolders.Find(f => f.Name == name) ?? folder.SubFolders.Add(name);
                    }
                }
                else if (command == "status")
                {
                    // The meeting id goes into the query string exactly as typed, with no URL
                    // encoding.
                    Console.WriteLine("status " + arg + ": " + Request(new GetConferenceMeeetingStatus(), "meetingId=" + arg));
                }
            }
            if (tree)
            {
                Console.WriteLine("tree: " + Request(new GetLibraryTree(), "ListName=Docs"));
            }
        }

        private static string Request(IHttpHandler handler, string query)
        {
            StringWriter output = new StringWriter();
            // The handler writes into the StringWriter through the response, so its whole output
            // comes back as one string; every handler gets the same request URL.
            handler.ProcessRequest(new HttpContext(new HttpRequest("", "http://sp/_layouts/alveZa/handler.ashx", query), new HttpResponse(output)));
            return output.ToString();
        }
    }
}
