/*
 * Exposes methods to the hosting page's JavaScript, where App registers an instance under the name
 * SL2JS. Some methods store values from the page into MainPage fields, reached by casting
 * Application.Current.RootVisual. Others ask the local Lync client for the signed-in user's SIP or
 * return cached contact status. JoinMeeting and StartMeeting build a conference URI from a meeting
 * URL and a "#"-joined room id. StartMeeting starts the conversation asynchronously, and its
 * callback adds the users from MainPage.lyncUsers except the signed-in one. Progress goes to the
 * browser console through LogMessageToHtmlWindow.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Windows.Browser;
using Microsoft.Lync.Model;
using Microsoft.Lync.Model.Conversation;
using Microsoft.Lync.Model.Extensibility;

using Microsoft.Lync.Controls;

namespace GroupInfoPage
{
    public class ScriptableClass
    {
        /// <summary>
        /// Reset to false before each BeginStartConversation and set to true only after the
        /// callback has walked every user, so it stays false if EndStartConversation throws.
        /// </summary>
        private bool executedStartConversation_Callback = false;

        /// <summary>
        /// A copy of the MainPage.lyncUsers reference, taken on the UI thread in StartMeeting and
        /// used by the callback.
        /// </summary>
        private string[] startConversationUsers = null;

        [ScriptableMember]
        public void ShowAlertPopup(string message)
        {
            MessageBox.Show(message, "Message From JavaScript", MessageBoxButton.OK);

        }

        [ScriptableMember]
        public string GetCurrentSIP()
        {
            LyncClient client = GetClient();
            if (client != null)
            {
                return client.Uri.ToString();
            }
            else
            {
                return string.Empty;
            }
            
        }

        /// <summary>
        /// A case-insensitive linear search of lyncUsers that returns the cached availability as an
        /// integer string, or an empty string when nothing matches or the arrays are unset. It
        /// reads only the cache kept by MainPage's poll, never the client.
        /// </summary>
        [ScriptableMember]
        public string GetContactStatus(string sip)
        {

            MainPage mainPage = (MainPage)Application.Current.RootVisual;
            if (mainPage != null)
            {
                if (mainPage.lyncUsers != null && mainPage.lyncUserStatus != null)
                {
                    for (int i = 0; i < mainPage.lyncUsers.Length; i++)
                    {
                        if (mainPage.lyncUsers[i].ToUpper() == sip.ToUpper())
                        {
                            return ((int)mainPage.lyncUserStatus[i]).ToString();
                        }
                    }
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Input such as "sip:a@x#sip:b@x" is split on "#" with empty entries removed, giving two
        /// users. Each user's current availability is read once into a new parallel array, which
        /// replaces the earlier lists, and then the indicators are rendered. MainPage's poll
        /// reports later changes against this baseline.
        /// </summary>
        [ScriptableMember]
        public void SetLyncUsers(string users)
        {
            MainPage mainPage = (MainPage)Application.Current.RootVisual;

            mainPage.lyncUsers = users.Split("#".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
            string[] lyncUsers = mainPage.lyncUsers;
            mainPage.lyncUserStatus = new ContactAvailability[lyncUsers.Length];

            for (int i = 0; i < lyncUsers.Length; i++)
            {
                string user = lyncUsers[i];
                Microsoft.Lync.Model.Contact lyncUser = LyncClient.GetClient().ContactManager.GetContactByUri(user);

                ContactAvailability status = (ContactAvailability)lyncUser.GetContactInformation(ContactInformationType.Availability);

                mainPage.lyncUserStatus[i] = status;
            }

            mainPage.RenderChatMemberPresenceIndicator(lyncUsers);
        }

        [ScriptableMember]
        public void SetMeetingUrl(string meetingUrl)
        {
            ((MainPage)Application.Current.RootVisual).meetingUrl = meetingUrl;
        }

        [ScriptableMember]
        public void SetMeetingId(string roomId)
        {
            ((MainPage)Application.Current.RootVisual).roomId = roomId;
        }

        [ScriptableMember]
        public void SetWebUrl(string siteUrl)
        {
            ((MainPage)Application.Current.RootVisual).siteUrl = siteUrl;
        }

        [ScriptableMember]
        public void JoinMeeting(string meetingUrl, string roomId)
        {
            LogMessageToHtmlWindow("JoinMeeting with meetingUrl=" + meetingUrl + " and roomId" + roomId);

            // roomId is split into a conference id (ids[0]) and a host prefix (ids[1]) that is
            // stripped from the URL; a roomId without "#" makes ids[1] throw
            // IndexOutOfRangeException.
            string[] ids = roomId.Split("#".ToCharArray());
            string temp = meetingUrl.Replace("https://" + ids[1] + ".", "");                
            string[] parts = temp.Split("/".ToCharArray());
            string lyncConference = "conf:sip:" + parts[1] + "@" + parts[0] + ";gruu;opaque=app:conf:focus:id:" + ids[0] + "?";
            LogMessageToHtmlWindow("Join meeting:" + lyncConference);
                
            LyncClient client = LyncClient.GetClient();
            // No exception from the client is caught in this method.
            client.ConversationManager.JoinConference(lyncConference);                
        }

        [ScriptableMember]
        public void StartMeeting(string meetingUrl, string roomId)
        {
            LogMessageToHtmlWindow("StartMeeting with meetingUrl=" + meetingUrl + " and roomId" + roomId);
            Automation lyncAutomation = LyncClient.GetAutomation();                

            string[] ids = roomId.Split("#".ToCharArray());
            // The URI is built as in JoinMeeting. A roomId without "#" fails here, outside the
            // try, while a URL with too few "/" segments fails inside the try and is only logged.
            string temp = meetingUrl.Replace("https://" + ids[1]+ ".", "");                
            string[] parts = temp.Split("/".ToCharArray());
            
            string lyncConference;

            LogMessageToHtmlWindow("Before calling BeginStartConversation");
            executedStartConversation_Callback = false;
            // The callback runs off the UI thread, where RootVisual can't be read, so the users to
            // add are taken here.
            startConversationUsers = ((MainPage)Application.Current.RootVisual).lyncUsers;
            try
            {
                lyncConference = "conf:sip:" + parts[1] + "@" + parts[0] + ";gruu;opaque=app:conf:focus:id:" + ids[0] + "?";
                LogMessageToHtmlWindow("Start meeting:" + lyncConference);
                // The Automation instance is passed as the async state so that the callback can
                // call EndStartConversation on that same object.
                lyncAutomation.BeginStartConversation(lyncConference, 0L, StartConversation_Callback, lyncAutomation);
            }
            catch (Exception ex)
            {
                LogMessageToHtmlWindow("Start meeting failed:" + ex.Message);
            }
            LogMessageToHtmlWindow("After calling BeginStartConversation");
        }

        private void StartConversation_Callback(IAsyncResult ar)
        {                
            LogMessageToHtmlWindow("Executed StartConversation_Callback");

            // The callback blocks its own thread for about seven seconds in all: two before
            // EndStartConversation and five before participants are added.
            System.Threading.Thread.Sleep(2000);
            ConversationWindow conversationWindow = ((Automation)ar.AsyncState).EndStartConversation(ar);
            
            System.Threading.Thread.Sleep(5000);

            LogMessageToHtmlWindow("devuser:start loop the lync users");

            // Called off the UI thread; when it returns an empty string no user matches, so every
            // user is added.
            string currentSIP = this.GetCurrentSIP().ToLower();


            LogMessageToHtmlWindow("start loop the lync users");
            foreach (string sip in startConversationUsers)
            {
                LogMessageToHtmlWindow("adding " + sip);
                //Skip the current user
                if (sip.ToLowerInvariant() == currentSIP)
                {
                    continue;
                }

                // Each contact is added inside its own try, so one failure is logged and the loop
                // moves on to the next user.
                try
                {
                    Microsoft.Lync.Model.Contact lyncUser = LyncClient.GetClient().ContactManager.GetContactByUri(sip);

                    conversationWindow.Conversation.AddParticipant(lyncUser);
                }
                catch (Exception ex)
                {
                    LogMessageToHtmlWindow("Add user to meeting failed:" + ex.Message);
                }                
            }

            executedStartConversation_Callback = true;
        }

        private LyncClient GetClient()
        {
            return LyncClient.GetClient();
        }

        /// <summary>
        /// The message is a composite format string filled from values; for example, ("adding {0}",
        /// sip) logs the timestamp, " - ", and "adding " followed by the URI.
        /// </summary>
        public static void LogMessageToHtmlWindow(object message, params object[] values)
        {
            // HtmlPage works only on the UI thread, so a call from another thread, such as
            // StartConversation_Callback, is queued there.
            if (!Deployment.Current.Dispatcher.CheckAccess())
            {
                Deployment.Current.Dispatcher.BeginInvoke(() => LogMessageToHtmlWindow(message, values));
                return;
            }

            // first check to see if console.log exists, if not then just get out of here
            HtmlWindow window = HtmlPage.Window;
            // When the browser has no console.log, the method returns without any output.
            var exists = (bool)window.Eval("typeof(console) != 'undefined' && typeof(console.log) != 'undefined'");
            if (exists)
            {
                // if sllog doesn't exist then create it
                var sllogUndefined = (bool)window.Eval("typeof(sllog) == 'undefined'");
                // sllog is defined once in global scope, through execScript where the browser has
                // it and otherwise through the indirect eval.call(null, ...), so the function
                // outlives this Eval.
                if (sllogUndefined)
                {
                    var sllogContent = "function sllog(msg) { console.log(msg); }";
                    var script = string.Format("if(window.execScript) {{ window.execScript('{0}'); }} else {{ eval.call(null, '{0}'); }}", sllogContent);
                    window.Eval(script);
                }


                // we need to prepend some detail to make it easier to find in the browser console
                var date = DateTime.Now;
                // The local time is written in the "u" sortable pattern ahead of the formatted
                // message.
                var output = string.Format("{0} - {1}", date.ToString("u"), string.Format(message.ToString(), values));

                // call console.log; a call from another thread was already queued to the UI
                // thread above
                var logger = window.Eval("sllog") as ScriptObject;
                // When sllog cannot be read as a ScriptObject, the message is dropped without
                // notice.
                if (logger != null)
                {
                    logger.InvokeSelf(output);
                }
            }

        }

    }
}
