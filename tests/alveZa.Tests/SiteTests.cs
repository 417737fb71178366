/*
 * Exercises the solution's feature receiver, meeting-records event receiver, library-tree handler
 * and Helper methods against sites built in memory, then asserts on the resulting lists, webs,
 * views and role assignments. Each test builds its own site with NewSite and, where a feature is
 * needed, wraps it with Activate. It then calls the code under test directly, in the order
 * SharePoint would, and inspects the site afterwards. The Settings collection keeps these tests
 * from running in parallel with others in that collection, which matters for the tests that change
 * the thread culture or set SPContext.Current.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Web;
using alveZa.Features.CreateChatRoomList;
using alveZa.Layouts;
using Microsoft.SharePoint;
using Microsoft.SharePoint.Publishing;
using Microsoft.SharePoint.WebPartPages;
using Xunit;

namespace alveZa.Tests
{
    /// <summary>
    /// Does SharePoint's part on the stand-in: lays out a site, then calls the solution's classes
    /// as SharePoint would.
    /// </summary>
    [Collection("Settings")]
    public class SiteTests
    {
        /// <summary>
        /// Builds a fresh site whose root web holds exactly the given role definitions, so each
        /// test picks English or Chinese role names. The template registered with id 10001 is the
        /// one the chat-room list must be based on, as the BaseTemplate assertion checks.
        /// </summary>
        private static SPSite NewSite(params string[] roleNames)
        {
            SPSite site = new SPSite("http://sp");
            foreach (string roleName in roleNames)
            {
                site.RootWeb.RoleDefinitions.Add(new SPRoleDefinition { Name = roleName });
            }
            site.RootWeb.ListTemplates.Add(new SPListTemplate("ChatRooms", (SPListTemplateType)10001));
            return site;
        }

        /// <summary>
        /// Adds the site feature with this fixed id and wraps it the way a receiver receives it;
        /// each call goes through site.Features.Add again.
        /// </summary>
        private static SPFeatureReceiverProperties Activate(SPSite site)
        {
            return new SPFeatureReceiverProperties { Feature = site.Features.Add(new Guid("803f0337-3dd6-41ab-8564-bb6f1463acc5"), false, SPFeatureDefinitionScope.Site) };
        }

        [Fact]
        public void ChatRoomFeatureMakesGroupListOnceAndGivesAdminsFullControl()
        {
            SPSite site = NewSite("Full Control", "Read");
            CreateChatRoomListEventReceiver receiver = new CreateChatRoomListEventReceiver();

            // Activating twice checks that activation can be repeated: the second run must not add
            // a second list or a second role assignment, as the Single assertions below require.
            receiver.FeatureActivated(Activate(site));
            receiver.FeatureActivated(Activate(site));

            SPList list = site.RootWeb.Lists["群组"];
            Assert.Equal("chatrooms", list.RootFolder.Name);
            Assert.Equal(10001, (int)list.BaseTemplate);
            Assert.True(list.OnQuickLaunch);
            // Inheritance is broken so that the admin group is the only member with rights on the
            // list; the role is found by its English name because this site was seeded with
            // English role names.
            Assert.True(list.HasUniqueRoleAssignments);
            SPRoleAssignment assignment = Assert.Single(list.RoleAssignments);
            Assert.Equal(@"contoso\LyncAdmins", assignment.Member.LoginName);
            Assert.Equal("Full Control", Assert.Single(assignment.RoleDefinitionBindings).Name);
        }

        [Fact]
        public void ChatRoomFeatureRenamesOldListOnChineseSite()
        {
            // With Chinese role names, the receiver has to find the full-control role under its
            // localized name.
            SPSite site = NewSite("完全控制", "读取");
            // A list already present under the older title must be renamed in place: its ID stays
            // the same and no second list appears.
            Guid oldList = site.RootWeb.Lists.Add("聊天室", "", site.RootWeb.ListTemplates["ChatRooms"]);

            new CreateChatRoomListEventReceiver().FeatureActivated(Activate(site));

            Assert.Equal(oldList, site.RootWeb.Lists["群组"].ID);
            Assert.Single(site.RootWeb.Lists);
            Assert.Equal("完全控制", Assert.Single(Assert.Single(site.RootWeb.Lists["群组"].RoleAssignments).RoleDefinitionBindings).Name);
        }

        [Fact]
        public void DeactivatingChatRoomFeatureActivatesGroupFeature()
        {
            SPSite site = NewSite();

            // Only deactivation is called, with no activation before it, so the group feature can
            // only have been added by FeatureDeactivating.
            new CreateChatRoomListEventReceiver().FeatureDeactivating(Activate(site));

            Assert.Contains(site.Features, f => f.DefinitionId == new Guid("F6924D36-2FA8-4f0b-B16D-06B7250180FA"));
        }

        [Fact]
        public void MeetingRecordsAcceptOnlyMediaUploads()
        {
            SPSite site = NewSite();
            SPWeb web = site.RootWeb;
            // The current user is what the receiver writes into MeetingHoster when the upload
            // carries no hoster.
            web.CurrentUser = web.EnsureUser(@"contoso\bob");
            web.EnsureUser(@"contoso\ann");
            SPList records = web.Lists[web.Lists.Add("Records", "", new SPListTemplate("MeetingRecords", (SPListTemplateType)10000))];
            SPList documents = web.Lists[web.Lists.Add("Documents", "", new SPListTemplate("Documents", SPListTemplateType.DocumentLibrary))];
            // Runs ItemAdding on a new properties object for each upload, so Cancel and
            // AfterProperties from one upload never carry over to the next.
            Func<SPList, string, SPItemEventProperties> upload = (list, url) =>
            {
                SPItemEventProperties properties = new SPItemEventProperties { List = list, Web = web, BeforeUrl = url };
                new alveZa.MeetingRecordsEventReceiver.MeetingRecordsEventReceiver().ItemAdding(properties);
                return properties;
            };

            SPItemEventProperties video = upload(records, "Records/weekly.mp4");
            SPItemEventProperties document = upload(records, "Records/minutes.docx");
            // Extension matching is case-sensitive: weekly.MP4 is cancelled while weekly.mp4
            // passes.
            SPItemEventProperties upperCase = upload(records, "Records/weekly.MP4");

            Assert.False(video.Cancel);
            Assert.Equal(web.CurrentUser.ID, video.AfterProperties["MeetingHoster"]);
            Assert.True(document.Cancel);
            Assert.Equal("对不起，只允许上传 wmv;wma;avi;mpg;mp3;mp4", document.ErrorMessage);
            Assert.True(upperCase.Cancel);
            // The same .docx upload is allowed in the Documents library, so the extension filter
            // does not apply to lists outside the records list.
            Assert.False(upload(documents, "Documents/minutes.docx").Cancel);

            // A hoster already present in AfterProperties is kept as 2; the receiver only fills
            // the field in when it is missing.
            SPItemEventProperties submitted = new SPItemEventProperties { List = records, Web = web, BeforeUrl = "Records/talk.wma" };
            submitted.AfterProperties["MeetingHoster"] = 2;
            new alveZa.MeetingRecordsEventReceiver.MeetingRecordsEventReceiver().ItemAdding(submitted);
            Assert.Equal(2, submitted.AfterProperties["MeetingHoster"]);
        }

        [Fact]
        public void LibraryTreeListsFoldersButTopForms()
        {
            SPSite site = NewSite();
            SPList library = site.RootWeb.Lists[site.RootWeb.Lists.Add("Docs", "", new SPListTemplate("Documents", SPListTemplateType.DocumentLibrary))];
            // A Forms folder directly under the root is left out of the tree, while the nested
            // A/Forms is listed, as the expected JSON shows.
            library.RootFolder.SubFolders.Add("Forms");
            SPFolder a = library.RootFolder.SubFolders.Add("A");
            a.SubFolders.Add("B");
            a.SubFolders.Add("Forms");
            // The handler reads the web from SPContext.Current and the list name from the ListName
            // query string.
            SPContext.Current = new SPContext(site.RootWeb);
            StringWriter output = new StringWriter();
            HttpContext context = new HttpContext(new HttpRequest("", "http://sp/_layouts/GetLibraryTree.ashx", "ListName=Docs"), new HttpResponse(output));

            new GetLibraryTree().ProcessRequest(context);

            // Expected shape: the root node carries the localized title, the key root and expand
            // true. Each folder's key is its server-relative URL, and folders without subfolders
            // have null children and expand false.
            Assert.Equal("{\"title\":\"文档\",\"key\":\"root\",\"children\":[{\"title\":\"A\",\"key\":\"/Docs/A\",\"children\":["
                + "{\"title\":\"B\",\"key\":\"/Docs/A/B\",\"children\":null,\"expand\":false,\"isFolder\":true},"
                + "{\"title\":\"Forms\",\"key\":\"/Docs/A/Forms\",\"children\":null,\"expand\":false,\"isFolder\":true}],"
                + "\"expand\":false,\"isFolder\":true}],\"expand\":true,\"isFolder\":true}", output.ToString());
            HttpContext unknown = new HttpContext(new HttpRequest("", "http://sp/_layouts/GetLibraryTree.ashx", "ListName=None"), new HttpResponse(output));
            // An unknown list name propagates as ArgumentException instead of producing an empty
            // tree.
            Assert.Throws<ArgumentException>(() => new GetLibraryTree().ProcessRequest(unknown));
        }

        [Theory]
        [InlineData("en-US", "Title", true)]
        [InlineData("zh-CN", "标题", false)]
        public void SiteFromTemplateHidesTitleAndNavigation(string culture, string titleField, bool publishing)
        {
            SPSite site = NewSite();
            // The boolean marks the template as a publishing one. The en-US case uses a publishing
            // template and the zh-CN case a plain one, so both the navigation branch and the plain
            // branch are covered.
            site.GetWebTemplates(0).Add(new SPWebTemplate("MEETING#0", publishing, "MeetingRecords", "Documents"));
            // The Title field name asserted below differs by culture, so the thread culture is set
            // only for the call. It is restored in finally so that a failing call cannot leave
            // later tests running in another culture.
            CultureInfo before = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo(culture);
            string url;
            try
            {
                url = Helper.CrateSiteByTemplate("MEETING#0", "weekly", "Weekly", site);
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = before;
            }

            Assert.Equal("http://sp/weekly", url);
            SPWeb web = site.OpenWeb("weekly");
            Assert.True(web.Lists["会议记录"].Fields[titleField].Hidden);
            Assert.Equal(publishing, PublishingWeb.IsPublishingWeb(web));
            // Only publishing webs have navigation settings to check. Every include flag must be
            // off, keeping the meeting site out of both global and current navigation.
            if (publishing)
            {
                PublishingWeb pWeb = PublishingWeb.GetPublishingWeb(web);
                Assert.False(pWeb.IncludePagesInNavigation || pWeb.IncludeSubSitesInNavigation || pWeb.IncludeInCurrentNavigation || pWeb.IncludeInGlobalNavigation);
                Assert.False(pWeb.Navigation.GlobalIncludePages || pWeb.Navigation.CurrentIncludePages);
            }
        }

        [Fact]
        public void RemoveSiteDeletesWebAndCreateSiteAddsOnlyMissingOne()
        {
            SPSite site = NewSite();
            site.GetWebTemplates(0).Add(new SPWebTemplate("STS#0", false, "Documents"));
            site.RootWeb.Webs.Add("weekly", "Weekly", "", 1033, new SPWebTemplate("STS#0", false), false, false);
            SPWeb daily = site.RootWeb.Webs.Add("daily", "Daily", "", 1033, new SPWebTemplate("STS#0", false), false, false);

            // Removing weekly a second time checks that a missing site is ignored. CreateSite on
            // the existing daily URL must keep that same web, and only monthly is created, which
            // leaves two subwebs.
            Helper.RemoveSite("http://sp/weekly", site);
            Helper.CreateSite("http://sp/daily", site, "STS#0");
            Helper.CreateSite("http://sp/monthly", site, "STS#0");
            Helper.RemoveSite("http://sp/weekly", site);

            Assert.False(site.OpenWeb("weekly").Exists);
            Assert.Same(daily, site.OpenWeb("daily"));
            // The new web is provisioned from the STS#0 template registered on the site, so
            // Documents is its only list.
            Assert.Equal("Documents", Assert.Single(site.OpenWeb("monthly").Lists).Title);
            Assert.Equal(2, site.RootWeb.Webs.Count);
        }

        [Fact]
        public void ListViewWebPartsGetFieldsQueryAndToolbar()
        {
            SPWeb web = NewSite().RootWeb;
            SPList list = web.Lists[web.Lists.Add("Tasks", "", new SPListTemplate("Tasks", SPListTemplateType.GenericList))];
            // The Template view supplies the query that is copied into every web part's view. Its
            // own view fields are not used, because the expected fields come from the argument.
            list.Views.Add("Template", "<OrderBy><FieldRef Name=\"Modified\" /></OrderBy>");
            SPView first = list.Views.Add("", "");
            SPView second = list.Views.Add("", "");
            // The stale Old field must be replaced rather than added to.
            first.ViewFields.Add("Old");
            SPLimitedWebPartManager page = web.GetLimitedWebPartManager("SitePages/Home.aspx", System.Web.UI.WebControls.WebParts.PersonalizationScope.Shared);
            page.WebParts.Add(new XsltListViewWebPart { ViewGuid = first.ID.ToString("B") });
            page.WebParts.Add(new XsltListViewWebPart { ViewGuid = second.ID.ToString("B") });

            // Every XsltListViewWebPart on the page is matched to its view through ViewGuid and
            // updated, and the page file ends up published.
            Helper.UpdateListViewWebPart(web, "SitePages/Home.aspx", new[] { "Title", "DueDate" }, "Tasks", "Template");

            foreach (SPView view in new[] { first, second })
            {
                Assert.Equal(new[] { "Title", "DueDate" }, view.ViewFields);
                Assert.Equal("<OrderBy><FieldRef Name=\"Modified\" /></OrderBy>", view.Query);
                Assert.Equal("ShowToolbar", view.Toolbar);
                Assert.Contains("<Toolbar Type=\"ShowToolbar\" />", view.SchemaXml);
            }
            Assert.Equal(SPFileLevel.Published, web.GetFile("SitePages/Home.aspx").Level);

            // A web part pointing at a view that does not exist makes the update throw a plain
            // Exception whose message carries the lookup's text, which the three assertions that
            // follow pin down.
            page.WebParts.Add(new XsltListViewWebPart { ViewGuid = Guid.NewGuid().ToString("B") });
            Exception failure = Assert.ThrowsAny<Exception>(() => Helper.UpdateListViewWebPart(web, "SitePages/Home.aspx", new[] { "Title" }, "Tasks", "Template"));
            Assert.Equal(typeof(Exception), failure.GetType());
            Assert.Contains("Value does not fall within the expected range", failure.Message);
        }

        [Fact]
        public void RoleDefinitionsResolveInEnglishAndChinese()
        {
            // The same keys must resolve on an English site and on a Chinese site. The lowercase
            // keys contribute and read show that matching ignores case, and Design, which the
            // English site lacks, gives null.
            SPRoleDefinitionCollection english = NewSite("Full Control", "Contribute", "Read").RootWeb.RoleDefinitions;
            SPRoleDefinitionCollection chinese = NewSite("完全控制", "参与讨论", "读取").RootWeb.RoleDefinitions;
            Dictionary<string, string[]> expected = new Dictionary<string, string[]>
            {
                { "Full Control", new[] { "Full Control", "完全控制" } },
                { "contribute", new[] { "Contribute", "参与讨论" } },
                { "Contribute", new[] { "Contribute", "参与讨论" } },
                { "Read", new[] { "Read", "读取" } },
                { "read", new[] { "Read", "读取" } },
            };

            foreach (KeyValuePair<string, string[]> name in expected)
            {
                Assert.Equal(name.Value[0], Helper.GetRoleDefinition(english, name.Key).Name);
                Assert.Equal(name.Value[1], Helper.GetRoleDefinition(chinese, name.Key).Name);
            }
            Assert.Null(Helper.GetRoleDefinition(english, "Design"));
        }
    }
}
