/*
 * The page reads its own browser address to derive a site URL and room id, then starts a
 * background loop that queues a status poll onto the UI thread about every three seconds. The poll
 * asks the Lync client for the availability of each user in lyncUsers. Where a value has changed,
 * it calls the page scripts UpdateLyncUserStatus and UpdateMemberAvaiableLable and then stores the
 * new value in lyncUserStatus. Both arrays are filled by ScriptableClass.SetLyncUsers, which also
 * calls RenderChatMemberPresenceIndicator; until that call the poll does nothing.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Browser;
using Microsoft.SharePoint.Client;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using Microsoft.Lync.Model;
using Microsoft.Lync.Model.Conversation;
using Microsoft.Lync.Model.Extensibility;
using System.Windows.Threading;
using Microsoft.Lync.Controls;

namespace GroupInfoPage
{
    public partial class MainPage : UserControl
    {
        public string siteUrl = string.Empty;

        public string roomId = string.Empty;

        Dictionary<string, string> sipDic = null;

        FieldUserValue[] chatRoomAdmins = null;

        FieldUserValue[] chatRoomMembers = null;

        Web web;

        ListItemCollection chatRoomListItems;

        /// <summary>
        /// lyncUsers and lyncUserStatus are parallel arrays: the status at index i belongs to the
        /// SIP URI at index i, and ScriptableClass.SetLyncUsers replaces both together.
        /// </summary>
        public string[] lyncUsers;

        public ContactAvailability[] lyncUserStatus;

        Dictionary<string, PresenceIndicator> presenceIndicators = null;

        bool refreshMemeberStatus = false;


        string linkUrl = "http://sharepoint.example/Lists/chatrooms/EditForm.aspx?ID={0}&Source={1}";
        string currentUrl = string.Empty;

        BackgroundWorker refreshStatusProcessWorker = null;

        public string meetingUrl = string.Empty;

        User currentUser = null;

        /// <summary>
        /// GetURL runs here, so roomId and siteUrl hold values taken from the address until the
        /// page scripts overwrite them through SetMeetingId or SetWebUrl.
        /// </summary>
        public MainPage()
        {
            InitializeComponent();

            GetURL();

            refreshStatusProcessWorker = new BackgroundWorker();
            refreshStatusProcessWorker.DoWork += new DoWorkEventHandler(RefreshStatusProcessWorker_DoWork);
            refreshStatusProcessWorker.RunWorkerAsync();            

        }

        /// <summary>
        /// Runs on a worker thread for as long as the page lives and does no work itself; each pass
        /// is queued to the Dispatcher, because the HtmlPage script calls must be made on the UI
        /// thread.
        /// </summary>
        void RefreshStatusProcessWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            while (true)
            {
                // lyncUsers stays null until the page scripts call SetLyncUsers, so earlier passes
                // only sleep.
                if (lyncUsers != null)
                {
                    Dispatcher.BeginInvoke(delegate()
                    {
                        // Any exception in a pass ends the rest of that pass, including one from
                        // GetClient when no client is reachable, and hands a fixed message to the
                        // page's SetErrorMessage script; the next pass tries again.
                        try
                        {
                            for (int i = 0; i < lyncUsers.Length; i++)
                            {
                                string user = lyncUsers[i];

                                // The client is fetched again for each user; when it is null, that
                                // user is skipped and its stored status is kept.
                                LyncClient client = GetClient();

                                if (client != null)
                                {
                                    Microsoft.Lync.Model.Contact lyncUser = client.ContactManager.GetContactByUri(user);

                                    ContactAvailability status = (ContactAvailability)lyncUser.GetContactInformation(ContactInformationType.Availability);
                                    // Only a change reaches the page: the old and new
                                    // availabilities are sent as the integer strings of the
                                    // ContactAvailability values, and the old one is sent before
                                    // it is overwritten.
                                    if (lyncUserStatus[i] != status)
                                    {
                                        (HtmlPage.Window.GetProperty("UpdateLyncUserStatus") as ScriptObject).InvokeSelf(user, ((int)lyncUserStatus[i]).ToString(), ((int)status).ToString());
                                        lyncUserStatus[i] = status;
                                        (HtmlPage.Window.GetProperty("UpdateMemberAvaiableLable") as ScriptObject).InvokeSelf();
                                    }
                                }
                            }
                        }
                        catch (Exception)
                        {

                            (HtmlPage.Window.GetProperty("SetErrorMessage") as ScriptObject).InvokeSelf("未检测到Lync客户端或者本程序无权限访问Lync客户端，请联系管理员");
                        }
                    });

                }

                // The sleep runs on the worker thread after the pass is queued, so passes start
                // about three seconds apart however long the queued UI work takes.
                Thread.Sleep(3000);
            }
        }

        private LyncClient GetClient()
        {
            return LyncClient.GetClient();
        }

        private void onQuerySucceeded(object sender, ClientRequestSucceededEventArgs args)
        {
        }

        /// <summary>
        /// Compares each admin's lookup id with the current user's id and returns false when either
        /// the user or the admin list has not been loaded.
        /// </summary>
        private bool IsCurrentUserAdmin()
        {
            if (currentUser == null || chatRoomAdmins == null) return false;

            bool isAdmin = false;
            foreach (var admin in chatRoomAdmins)
            {
                if (admin.LookupId == currentUser.Id)
                {
                    isAdmin = true;
                    break;
                }
            }

            return isAdmin;
        }

        /// <summary>
        /// Waits one second while refreshMemeberStatus is set and five otherwise, then queues
        /// RenderMemberStatus onto the UI thread, forever.
        /// </summary>
        void backgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {

            while (true)
            {
                if (refreshMemeberStatus)
                {
                    Thread.Sleep(1000);
                }
                else
                {
                    Thread.Sleep(5000);
                }
                Dispatcher.BeginInvoke(delegate()
                {
                    RenderMemberStatus();
                });
            }
        }

        private void RenderMemberStatus()
        {

        }

        private void RenderChatMember()
        {
            
        }

        /// <summary>
        /// The member's SIP URI is read from sipDic by lookup id, so the id must already be a key
        /// or the indexer throws. The control is added to the panel on every call, but its
        /// PresenceIndicator is recorded only for the first call with each id.
        /// </summary>
        private void AddMemberPresenceIndicators(StackPanel panel, FieldUserValue member)
        {
            ChatMemberIndicator cmi = new ChatMemberIndicator(sipDic[member.LookupId.ToString()], member.LookupValue);
            panel.Children.Add(cmi);
            if (!presenceIndicators.ContainsKey(member.LookupId.ToString()))
            {
                presenceIndicators.Add(member.LookupId.ToString(), cmi.Presence);
            }
        }

        /// <summary>
        /// Appends to LayoutRoot a PresenceIndicator followed by a Label showing the raw URI for
        /// each entry; nothing is removed first, so each call adds another set.
        /// </summary>
        public void RenderChatMemberPresenceIndicator(string[] lyncUsers)
        {
            for (int i = 0; i < lyncUsers.Length; i++)
            {
                PresenceIndicator member = new PresenceIndicator()
                {
                    Source = lyncUsers[i],

                    PhotoDisplayMode = PhotoDisplayMode.Large,
                     
                    VerticalAlignment = VerticalAlignment.Center
                };

                Label label = new Label()
                {
                    Content = lyncUsers[i],
                };

                // Overrides the Large mode set in the initializer, so the indicators end up
                // showing the small photo.
                member.PhotoDisplayMode = PhotoDisplayMode.Small;

                LayoutRoot.Children.Add(member);
                LayoutRoot.Children.Add(label);
            }
                      
        }

        private void onQueryFailed(object sender, ClientRequestFailedEventArgs args)
        {
            Dispatcher.BeginInvoke(delegate
                {
                
                });
        }

        /// <summary>
        /// Example: an address ending ".../team/42/pages/default.aspx" loses "/pages/default.aspx"
        /// to become ".../team/42", which gives roomId "42" and siteUrl ".../team".
        /// </summary>
        private void GetURL()
        {
            ScriptObject location = HtmlPage.Window.GetProperty("location") as ScriptObject;
            object hrefObj = location.GetProperty("href");
            string href = hrefObj.ToString();
            currentUrl = href;
            href = href.Replace("/pages/default.aspx", "");
            // A trailing slash is dropped so that the last segment is not empty; ".../team/42/"
            // becomes ".../team/42".
            if (href.LastIndexOf("/") == href.Length - 1)
            {
                href = href.Substring(0, href.Length - 1);
            }
            currentUrl = href;
            roomId = href.Substring(href.LastIndexOf("/") + 1);
            siteUrl = href.Substring(0, href.LastIndexOf("/"));
        }

        /// <summary>
        /// Parses "key#value" pairs separated by ";". For example, "7#sip:a@x;8#sip:b@x;7#sip:c@x"
        /// gives 7→sip:a@x and 8→sip:b@x: a repeated key keeps its first value, and a pair without
        /// exactly two non-empty parts is dropped.
        /// </summary>
        private Dictionary<string, string> GetSIPs(string sipCollection)
        {
            Dictionary<string, string> results = new Dictionary<string, string>();
            string[] pairs = sipCollection.Split(";".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
            foreach (var pair in pairs)
            {
                string[] item = pair.Split("#".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                if (item.Length == 2 && !results.ContainsKey(item[0]))
                {
                    results.Add(item[0], item[1]);
                }
            }
            return results;
        }        
    }
}
