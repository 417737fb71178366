/*
 * Creates and removes SharePoint subwebs from named templates, builds WCF clients for the
 * meeting-room and chat-room services, rewrites list-view web parts on a page, and resolves role
 * definitions and field titles by their English or localized names. Site creation looks up the
 * template for the current culture's LCID, then hides the MeetingRecords title field, retitles
 * that list, and for publishing webs removes the web from navigation. UpdateListViewWebPart checks
 * out the page, edits each XsltListViewWebPart's view, then checks the page in and publishes it,
 * undoing its own checkout if a step throws.
 */
using System;
using System.ServiceModel;
using System.Text;
using Microsoft.SharePoint;
using Microsoft.SharePoint.WebPartPages;

namespace alveZa
{
    public static class Helper
    {
        /// <summary>
        /// Adds the web under the root web, adjusts MeetingRecords and navigation, and returns the
        /// new web's absolute URL; the new SPWeb is disposed on return. The template must contain a
        /// list named MeetingRecords, since AddColumnToMeetingRecords indexes it directly.
        /// </summary>
        public static string CrateSiteByTemplate(string templateName,  string url, string title, SPSite site)
        {
            var template = GetSiteTemplateByName(templateName, site);

            // The title is used as both title and description; the two false arguments make the
            // web inherit permissions and stop an existing folder at that URL from being
            // converted.
            using (SPWeb newweb = site.RootWeb.Webs.Add(url, title, title, Convert.ToUInt32(System.Globalization.CultureInfo.CurrentCulture.LCID), template, false, false))
            {
                newweb.Update();
                AddColumnToMeetingRecords(newweb);
                // Only publishing webs get these settings, which keep the web and its pages out of
                // both global and current navigation.
                if (Microsoft.SharePoint.Publishing.PublishingWeb.IsPublishingWeb(newweb))
                {
                    Microsoft.SharePoint.Publishing.PublishingWeb pWeb = Microsoft.SharePoint.Publishing.PublishingWeb.GetPublishingWeb(
                            newweb);
                    pWeb.IncludePagesInNavigation = false;
                    pWeb.IncludeSubSitesInNavigation = false;
                    pWeb.IncludeInCurrentNavigation = false;
                    pWeb.IncludeInGlobalNavigation = false;

                    pWeb.Navigation.GlobalIncludePages = false;
                    pWeb.Navigation.CurrentIncludePages = false;
                    pWeb.Web.AllowUnsafeUpdates = true;
                    pWeb.Update();
                }
                return newweb.Url;
            }
        }

        /// <summary>
        /// Every occurrence of site.Url is removed from the URL, so an absolute URL is opened by
        /// its remaining path; a URL without site.Url is passed on unchanged, and a web that does
        /// not exist is left alone.
        /// </summary>
        public static void RemoveSite(string url, SPSite site)
        {
            url = url.Replace(site.Url, "");
            using (var web = site.OpenWeb(url))
            {
                if (web.Exists)
                {
                    web.Delete();
                    web.Update();
                }
            }
        }

        public static void CreateSite(string url, SPSite site, string template)
        {
            // Adds a web from the named template under the root web; an existing web at the URL
            // is kept as it is.
            url = url.Replace(site.Url, "");
            using (var web = site.OpenWeb(url))
            {
                if (!web.Exists)
                {
                    // The trimmed URL serves as both the relative URL and the title, e.g.
                    // "/team1/" gives "team1"; the returned web is disposed at once because only
                    // its creation matters.
                    site.RootWeb.Webs.Add(url.Trim('/'), url.Trim('/'), "", Convert.ToUInt32(System.Globalization.CultureInfo.CurrentCulture.LCID), GetSiteTemplateByName(template, site), false, false).Dispose();
                }
            }
        }


        /// <summary>
        /// Timeouts are one minute for send, open and close and ten minutes for receive, with
        /// buffered UTF-8 text messages and the default proxy; closing the client is left to the
        /// caller.
        /// </summary>
        public static MeetingRoomServiceClient GetMeetingRoomServiceClient(string serviceUrl)
        {
            var binding = new BasicHttpBinding();
            binding.SendTimeout = TimeSpan.FromMinutes(1);
            binding.OpenTimeout = TimeSpan.FromMinutes(1);
            binding.CloseTimeout = TimeSpan.FromMinutes(1);
            binding.ReceiveTimeout = TimeSpan.FromMinutes(10);
            binding.AllowCookies = false;
            binding.BypassProxyOnLocal = false;
            binding.MessageEncoding = WSMessageEncoding.Text;
            binding.TextEncoding = System.Text.Encoding.UTF8;
            binding.TransferMode = TransferMode.Buffered;
            binding.UseDefaultWebProxy = true;

            return new MeetingRoomServiceClient(binding, new EndpointAddress(serviceUrl));
        }


        /// <summary>
        /// Uses the same binding settings as GetMeetingRoomServiceClient, so a change to one
        /// usually belongs in both.
        /// </summary>
        public static ChatRoomServiceClient GetChatRoomServiceClient(string serviceUrl)
        {
            var binding = new BasicHttpBinding();
            binding.SendTimeout = TimeSpan.FromMinutes(1);
            binding.OpenTimeout = TimeSpan.FromMinutes(1);
            binding.CloseTimeout = TimeSpan.FromMinutes(1);
            binding.ReceiveTimeout = TimeSpan.FromMinutes(10);
            binding.AllowCookies = false;
            binding.BypassProxyOnLocal = false;
            binding.MessageEncoding = WSMessageEncoding.Text;
            binding.TextEncoding = System.Text.Encoding.UTF8;
            binding.TransferMode = TransferMode.Buffered;
            binding.UseDefaultWebProxy = true;

            return new ChatRoomServiceClient(binding, new EndpointAddress(serviceUrl));
        }


        /// <summary>
        /// Templates are read for the current culture's LCID, so templateName must name a template
        /// offered in that language.
        /// </summary>
        private static SPWebTemplate GetSiteTemplateByName(string templateName, SPSite site)
        {
            SPWebTemplateCollection templates = site.GetWebTemplates(Convert.ToUInt32(System.Globalization.CultureInfo.CurrentCulture.LCID));
            return templates[templateName];
        }


        /// <summary>
        /// The title field is looked up by the display name from GetTitle, so its name depends on
        /// the web's language; unsafe updates are allowed only while the field and list are
        /// changed.
        /// </summary>
        private static void AddColumnToMeetingRecords(SPWeb web)
        {
            web.AllowUnsafeUpdates = true;

            var list = web.Lists["MeetingRecords"];
            var titleField = list.Fields[GetTitle(web)];
            titleField.Hidden = true;

            titleField.Update();

            list.Title = "会议记录";

            list.Update();
            web.AllowUnsafeUpdates = false;
        }

        /// <summary>
        /// For each XsltListViewWebPart on the page, replaces its view's fields with the given
        /// fields, copies the query from the view named templateViewName, shows the full toolbar
        /// and saves the part. Each such part's view must belong to listName, because it is looked
        /// up by ViewGuid in that list's views.
        /// </summary>
        public static void UpdateListViewWebPart(SPWeb web, string pageUrl, string[] fields, string listName, string templateViewName)
        {

            SPLimitedWebPartManager manager = null;
            // Tells the catch block whether this call still holds the checkout, so only a checkout
            // made here and not yet checked in is undone.
            bool checkedOut = false;
            try
            {
                web.GetFile(pageUrl).CheckOut();
                checkedOut = true;
                manager = web.GetLimitedWebPartManager(pageUrl, System.Web.UI.WebControls.WebParts.PersonalizationScope.Shared);
                var list = web.Lists[listName];

                foreach (System.Web.UI.WebControls.WebParts.WebPart webPart in manager.WebParts)
                {
                    if (webPart is XsltListViewWebPart)
                    {
                        XsltListViewWebPart xsltListViewWebPart = webPart as XsltListViewWebPart;
                        xsltListViewWebPart.Toolbar = "ShowToolbar";
                        SPView listView = list.Views[new Guid(xsltListViewWebPart.ViewGuid)];

                        SPView templateView = list.Views[templateViewName];

                        // Clearing first leaves the view with exactly the given fields in array
                        // order; {"Title","Author"} yields two columns.
                        listView.ViewFields.DeleteAll();

                        Array.ForEach(fields, (f) => listView.ViewFields.Add(f));

                        listView.Toolbar = "ShowToolbar";
                        // The filter and sort come from the template view, while the columns come
                        // from fields.
                        listView.Query = templateView.Query;

                        // Setting Toolbar does not by itself change the toolbar type in the view
                        // XML, so the non-public loader builds the full XML and the non-public
                        // Node property exposes it for direct editing; both internal members must
                        // exist on the SPView type in use.
                        listView.GetType().InvokeMember("EnsureFullBlownXmlDocument",
                             System.Reflection.BindingFlags.InvokeMethod |
                             System.Reflection.BindingFlags.Instance |
                             System.Reflection.BindingFlags.NonPublic,
                             null, listView, null, System.Globalization.CultureInfo.CurrentCulture);

                        System.Reflection.PropertyInfo nodeInfo = listView.GetType().GetProperty("Node",
                                      System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
                        System.Xml.XmlNode node = nodeInfo.GetValue(listView, null) as System.Xml.XmlNode;

                        // The view XML must contain a Toolbar element with a Type attribute.
                        var toolbarNode = node.SelectSingleNode("Toolbar");
                        toolbarNode.Attributes["Type"].Value = "ShowToolbar";

                        // The view is saved before the web part so that the part is stored with
                        // its view already updated.
                        listView.Update();

                        manager.SaveChanges(xsltListViewWebPart);
                    }
                }

                web.GetFile(pageUrl).CheckIn("system update");
                // Cleared right after check-in so a failure in Publish does not try to undo a
                // checkout that no longer exists.
                checkedOut = false;
                web.GetFile(pageUrl).Publish("system update");

            }
            catch (Exception e)
            {
                // A page that this call checked out is not left checked out.
                if (checkedOut)
                {
                    web.GetFile(pageUrl).UndoCheckOut();
                }
                // Callers receive a plain Exception carrying only the original message.
                throw new Exception(e.Message);
            }
            finally
            {
                // Disposes both the manager and the SPWeb it exposes.
                if (manager != null)
                {
                    if (manager.Web != null)
                    {
                        manager.Web.Dispose();
                    }
                    manager.Dispose();
                }
            }
        }

        /// <summary>
        /// 获取角色
        /// </summary>
        public static SPRoleDefinition GetRoleDefinition(SPRoleDefinitionCollection roleCollection, String roleName)
        {
            // Matches only "Full Control", "Contribute", "contribute", "Read" and "read"; each
            // prefers the role with the English name and falls back to the localized name. Any
            // other value, such as "READ" or "full control", or a role found under neither name,
            // gives null.
            SPRoleDefinition roleDefinition = null;

            switch (roleName)
            {
                case "Full Control":
                    roleDefinition = (GetRole(roleCollection, "Full Control") != null) ? GetRole(roleCollection, "Full Control") : GetRole(roleCollection, "完全控制");
                    break;

                case "contribute":
                    roleDefinition = (GetRole(roleCollection, "Contribute") != null) ? GetRole(roleCollection, "Contribute") : GetRole(roleCollection, "参与讨论");
                    break;
                case "Contribute":
                    roleDefinition = (GetRole(roleCollection, "Contribute") != null) ? GetRole(roleCollection, "Contribute") : GetRole(roleCollection, "参与讨论");
                    break;

                case "Read":
                    roleDefinition = (GetRole(roleCollection, "Read") != null) ? GetRole(roleCollection, "Read") : GetRole(roleCollection, "读取");
                    break;

                case "read":
                    roleDefinition = (GetRole(roleCollection, "Read") != null) ? GetRole(roleCollection, "Read") : GetRole(roleCollection, "读取");
                    break;

                default:
                    break;
            }

            return roleDefinition;
        }


        /// <summary>
        /// Case-sensitive linear search; the first role with that exact name wins, and null comes
        /// back when none matches.
        /// </summary>
        private static SPRoleDefinition GetRole(SPRoleDefinitionCollection roleCollection, String roleName)
        {
            SPRoleDefinition roleDefinition = null;
            foreach (SPRoleDefinition role in roleCollection)
            {
                if (role.Name == roleName)
                {
                    roleDefinition = role;
                    break;
                }
            }
            return roleDefinition;
        }

        /// <summary>
        /// Returns the display name of the Title field to index Fields with: the localized name
        /// when web.Language is 2052, "Title" for every other language.
        /// </summary>
        public static string GetTitle(SPWeb web)
        {
            if (web.Language == 2052)
            {
                return "标题";
            }
            else
            {
                return "Title";
            }
        }

        /// <summary>
        /// Every message gets the "alveZaLogMessage:" prefix before it is written to the portal
        /// log.
        /// </summary>
        public static void WriteLog(String message)
        {
            Microsoft.Office.Server.Diagnostics.PortalLog.LogString("alveZaLogMessage:" + message);
        }

    }
}
