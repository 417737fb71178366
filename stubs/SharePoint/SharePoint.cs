// Stand-in for the SharePoint 2013 server object model (Microsoft.SharePoint and the
// Microsoft.Office.Server.Diagnostics log), the host that 003_alveZa runs in. It holds only the
// types and members that 003 uses, plus what the host's part (tests, example) needs to lay out a
// site: in-memory objects, no persistence and no security checks.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Web.UI.WebControls.WebParts;
using System.Xml;
using Microsoft.SharePoint.Publishing;
using Microsoft.SharePoint.WebPartPages;

namespace Microsoft.SharePoint
{
    public enum SPListTemplateType
    {
        GenericList = 100,
        DocumentLibrary = 101
    }

    public enum SPFeatureDefinitionScope
    {
        None,
        Farm,
        Site
    }

    public enum SPFileLevel
    {
        Published = 1,
        Draft = 2,
        Checkout = 255
    }

    public class SPSite : IDisposable
    {
        internal readonly List<SPWeb> AllWebs = new List<SPWeb>();
        internal readonly List<SPUser> Users = new List<SPUser>();
        private readonly SPWebTemplateCollection webTemplates = new SPWebTemplateCollection();

        public SPSite(string requestUrl)
        {
            // Creates a new, empty site for any URL, with a root web in language 1033, while
            // SharePoint opens an existing site and fails when none is at the URL.
            Url = requestUrl.TrimEnd('/');
            Features = new SPFeatureCollection(this);
            RootWeb = new SPWeb(this, Url, 1033);
            AllWebs.Add(RootWeb);
        }

        public string Url { get; private set; }

        public SPWeb RootWeb { get; private set; }

        public SPFeatureCollection Features { get; private set; }

        /// <summary>
        /// The web at a URL relative to the site ("" for the root web), or one whose Exists is
        /// false.
        /// </summary>
        public SPWeb OpenWeb(string strUrl)
        {
            string url = (Url + "/" + strUrl.Trim('/')).TrimEnd('/');
            SPWeb web = AllWebs.Find(w => string.Equals(w.Url, url, StringComparison.OrdinalIgnoreCase));
            return web ?? new SPWeb(this, url, 1033) { Exists = false };
        }

        public SPWebTemplateCollection GetWebTemplates(uint LCID)
        {
            // The LCID is ignored and the same collection comes back every time, empty until the
            // host fills it; SharePoint returns the templates for that language.
            return webTemplates;
        }

        public void Dispose()
        {
        }
    }

    public class SPWeb : IDisposable
    {
        internal PublishingWeb PublishingWeb;
        private readonly Dictionary<string, SPFile> files = new Dictionary<string, SPFile>(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<string, SPLimitedWebPartManager> pages = new Dictionary<string, SPLimitedWebPartManager>(StringComparer.OrdinalIgnoreCase);

        internal SPWeb(SPSite site, string url, uint language)
        {
            Site = site;
            Url = url;
            Language = language;
            Exists = true;
            Webs = new SPWebCollection(this);
            Lists = new SPListCollection(this);
            ListTemplates = new SPListTemplateCollection();
            RoleDefinitions = new SPRoleDefinitionCollection();
        }

        internal SPSite Site { get; private set; }

        internal string ServerRelativeUrl
        {
            get { return new Uri(Url).AbsolutePath; }
        }

        public string Url { get; private set; }

        public uint Language { get; set; }

        public bool Exists { get; internal set; }

        public bool AllowUnsafeUpdates { get; set; }

        public SPWebCollection Webs { get; private set; }

        public SPListCollection Lists { get; private set; }

        public SPListTemplateCollection ListTemplates { get; private set; }

        public SPRoleDefinitionCollection RoleDefinitions { get; private set; }

        public SPUser CurrentUser { get; set; }

        /// <summary>
        /// The site's user with this login, added to the site the first time.
        /// </summary>
        public SPUser EnsureUser(string logonName)
        {
            SPUser user = Site.Users.Find(u => string.Equals(u.LoginName, logonName, StringComparison.OrdinalIgnoreCase));
            if (user == null)
            {
                user = new SPUser { ID = Site.Users.Count + 1, LoginName = logonName };
                Site.Users.Add(user);
            }
            return user;
        }

        public SPFile GetFile(string strUrl)
        {
            // Any URL gives a file, created here as published, while SharePoint gives an SPFile
            // whose Exists is false for a missing file.
            if (!files.ContainsKey(strUrl))
            {
                files.Add(strUrl, new SPFile());
            }
            return files[strUrl];
        }

        public SPLimitedWebPartManager GetLimitedWebPartManager(string pageUrl, PersonalizationScope scope)
        {
            // Any page URL gets a manager with no web parts and the scope is ignored; SharePoint
            // reads the parts stored on that page.
            if (!pages.ContainsKey(pageUrl))
            {
                pages.Add(pageUrl, new SPLimitedWebPartManager(this));
            }
            return pages[pageUrl];
        }

        public void Delete()
        {
            // Removes this web and every web below it, while SharePoint refuses to delete a web
            // that still has subwebs.
            Site.AllWebs.RemoveAll(w => w == this || w.Url.StartsWith(Url + "/", StringComparison.OrdinalIgnoreCase));
            Site.AllWebs.ForEach(w => w.Webs.Remove(this));
            Exists = false;
        }

        public void Update()
        {
        }

        public void Dispose()
        {
        }
    }

    public class SPWebCollection : List<SPWeb>
    {
        private readonly SPWeb parent;

        internal SPWebCollection(SPWeb parent)
        {
            this.parent = parent;
        }

        /// <summary>
        /// A child web from the template, with the template's lists and publishing state.
        /// </summary>
        public SPWeb Add(string strWebUrl, string strTitle, string strDescription, uint nLCID, SPWebTemplate WebTemplate, bool useUniquePermissions, bool bConvertIfThere)
        {
            // Title, description, unique permissions and bConvertIfThere are ignored and a URL
            // already in use is not checked, while SharePoint applies them and throws for an
            // address that is taken.
            SPWeb web = new SPWeb(parent.Site, parent.Url + "/" + strWebUrl.Trim('/'), nLCID);
            foreach (string listTitle in WebTemplate.ListTitles)
            {
                web.Lists.Create(listTitle, SPListTemplateType.GenericList);
            }
            if (WebTemplate.IsPublishing)
            {
                web.PublishingWeb = new PublishingWeb(web);
            }
            parent.Site.AllWebs.Add(web);
            Add(web);
            return web;
        }
    }

    public class SPWebTemplate
    {
        public SPWebTemplate(string name, bool isPublishing, params string[] listTitles)
        {
            Name = name;
            IsPublishing = isPublishing;
            ListTitles = listTitles;
        }

        public string Name { get; private set; }

        internal bool IsPublishing { get; private set; }

        internal string[] ListTitles { get; private set; }
    }

    public class SPWebTemplateCollection : List<SPWebTemplate>
    {
        /// <summary>
        /// The template of that name, or null.
        /// </summary>
        public SPWebTemplate this[string name]
        {
            get { return Find(t => t.Name == name); }
        }
    }

    public class SPListTemplate
    {
        public SPListTemplate(string name, SPListTemplateType type)
        {
            Name = name;
            Type = type;
        }

        public string Name { get; private set; }

        public SPListTemplateType Type { get; private set; }
    }

    public class SPListTemplateCollection : List<SPListTemplate>
    {
        public SPListTemplate this[string name]
        {
            get { return Find(t => t.Name == name) ?? NotFound.Throw<SPListTemplate>(name); }
        }
    }

    internal static class NotFound
    {
        /// <summary>
        /// What SharePoint's collections throw for a key that they don't hold.
        /// </summary>
        public static T Throw<T>(object key)
        {
            throw new ArgumentException("Value does not fall within the expected range: " + key);
        }
    }

    public class SPListCollection : List<SPList>
    {
        private readonly SPWeb web;

        internal SPListCollection(SPWeb web)
        {
            this.web = web;
        }

        public SPList this[string strListName]
        {
            get { return Find(l => l.Title == strListName) ?? NotFound.Throw<SPList>(strListName); }
        }

        public SPList this[Guid uniqueID]
        {
            get { return Find(l => l.ID == uniqueID) ?? NotFound.Throw<SPList>(uniqueID); }
        }

        /// <summary>
        /// A list titled and addressed by name; it returns the new list's id.
        /// </summary>
        public Guid Add(string title, string description, SPListTemplate template)
        {
            return Create(title, template.Type).ID;
        }

        internal SPList Create(string title, SPListTemplateType type)
        {
            // The list gets its URL from its title, only the template's type is kept and a
            // duplicate title is not rejected; SharePoint throws for a title already in use.
            SPList list = new SPList(title, type, web.ServerRelativeUrl.TrimEnd('/') + "/" + title);
            list.Fields.Add(new SPField(web.Language == 2052 ? "标题" : "Title"));
            Add(list);
            return list;
        }
    }

    public class SPList
    {
        internal SPList(string title, SPListTemplateType type, string url)
        {
            ID = Guid.NewGuid();
            Title = title;
            BaseTemplate = type;
            RootFolder = new SPFolder(title, url);
            Fields = new SPFieldCollection();
            Views = new SPViewCollection();
            RoleAssignments = new SPRoleAssignmentCollection();
        }

        public Guid ID { get; private set; }

        public string Title { get; set; }

        public bool OnQuickLaunch { get; set; }

        public SPListTemplateType BaseTemplate { get; private set; }

        public bool HasUniqueRoleAssignments { get; private set; }

        public SPRoleAssignmentCollection RoleAssignments { get; private set; }

        public SPFieldCollection Fields { get; private set; }

        public SPViewCollection Views { get; private set; }

        public SPFolder RootFolder { get; private set; }

        public void BreakRoleInheritance(bool copyRoleAssignments)
        {
            HasUniqueRoleAssignments = true;
            // A list here starts with no role assignments, so copying keeps none, while SharePoint
            // copies the parent web's assignments.
            if (!copyRoleAssignments)
            {
                RoleAssignments.Clear();
            }
        }

        public void Update()
        {
        }
    }

    public class SPField
    {
        public SPField(string title)
        {
            Title = title;
        }

        public string Title { get; private set; }

        public bool Hidden { get; set; }

        public void Update()
        {
        }
    }

    public class SPFieldCollection : List<SPField>
    {
        public SPField this[string strDisplayName]
        {
            get { return Find(f => f.Title == strDisplayName) ?? NotFound.Throw<SPField>(strDisplayName); }
        }
    }

    public class SPFolder
    {
        internal SPFolder(string name, string serverRelativeUrl)
        {
            Name = name;
            ServerRelativeUrl = serverRelativeUrl;
            SubFolders = new SPFolderCollection(this);
        }

        public string Name { get; private set; }

        public string ServerRelativeUrl { get; private set; }

        public SPFolderCollection SubFolders { get; private set; }
    }

    public class SPFolderCollection : List<SPFolder>
    {
        private readonly SPFolder parent;

        internal SPFolderCollection(SPFolder parent)
        {
            this.parent = parent;
        }

        public SPFolder Add(string name)
        {
            SPFolder folder = new SPFolder(name, parent.ServerRelativeUrl + "/" + name);
            Add(folder);
            return folder;
        }
    }

    public class SPView
    {
        private XmlNode node;

        internal SPView(string title, string query)
        {
            ID = Guid.NewGuid();
            Title = title;
            Query = query;
            ViewFields = new SPViewFieldCollection();
        }

        public Guid ID { get; private set; }

        public string Title { get; private set; }

        public string Query { get; set; }

        public string Toolbar { get; set; }

        public SPViewFieldCollection ViewFields { get; private set; }

        public string SchemaXml
        {
            get
            {
                // The XML is always the same fixed view and does not follow Title, Query,
                // ViewFields or Toolbar, unlike SharePoint's SchemaXml, which describes the view.
                EnsureFullBlownXmlDocument();
                return node.OuterXml;
            }
        }

        private XmlNode Node
        {
            get { return node; }
        }

        private void EnsureFullBlownXmlDocument()
        {
            if (node == null)
            {
                XmlDocument document = new XmlDocument();
                document.LoadXml("<View><Toolbar Type=\"Standard\" /></View>");
                node = document.DocumentElement;
            }
        }

        public void Update()
        {
        }
    }

    public class SPViewCollection : List<SPView>
    {
        public SPView this[Guid guid]
        {
            get { return Find(v => v.ID == guid) ?? NotFound.Throw<SPView>(guid); }
        }

        public SPView this[string strViewName]
        {
            get { return Find(v => v.Title == strViewName) ?? NotFound.Throw<SPView>(strViewName); }
        }

        public SPView Add(string strViewName, string strQuery)
        {
            SPView view = new SPView(strViewName, strQuery);
            Add(view);
            return view;
        }
    }

    public class SPViewFieldCollection : List<string>
    {
        public void DeleteAll()
        {
            Clear();
        }
    }

    public class SPFile
    {
        private SPFileLevel levelBeforeCheckOut;

        internal SPFile()
        {
            Level = SPFileLevel.Published;
        }

        public SPFileLevel Level { get; private set; }

        public void CheckOut()
        {
            levelBeforeCheckOut = Level;
            Level = SPFileLevel.Checkout;
        }

        public void UndoCheckOut()
        {
            Level = levelBeforeCheckOut;
        }

        public void CheckIn(string comment)
        {
            Level = SPFileLevel.Draft;
        }

        public void Publish(string comment)
        {
            Level = SPFileLevel.Published;
        }
    }

    public class SPUser
    {
        public int ID { get; internal set; }

        public string LoginName { get; internal set; }
    }

    public class SPRoleDefinition
    {
        public string Name { get; set; }
    }

    public class SPRoleDefinitionCollection : List<SPRoleDefinition>
    {
    }

    public class SPRoleDefinitionBindingCollection : List<SPRoleDefinition>
    {
    }

    public class SPRoleAssignment
    {
        public SPRoleAssignment(SPUser principal)
        {
            Member = principal;
            RoleDefinitionBindings = new SPRoleDefinitionBindingCollection();
        }

        public SPUser Member { get; private set; }

        public SPRoleDefinitionBindingCollection RoleDefinitionBindings { get; private set; }
    }

    public class SPRoleAssignmentCollection : List<SPRoleAssignment>
    {
    }

    public class SPFeature
    {
        public Guid DefinitionId { get; internal set; }

        public object Parent { get; internal set; }
    }

    public class SPFeatureCollection : List<SPFeature>
    {
        private readonly object parent;

        internal SPFeatureCollection(object parent)
        {
            this.parent = parent;
        }

        /// <summary>
        /// Activates the feature; one that is already active stays as it is.
        /// </summary>
        public SPFeature Add(Guid featureId, bool force, SPFeatureDefinitionScope featdefScope)
        {
            // force is ignored and no feature receiver runs, while SharePoint calls the feature's
            // FeatureActivated when it activates the feature.
            SPFeature feature = Find(f => f.DefinitionId == featureId);
            if (feature == null)
            {
                feature = new SPFeature { DefinitionId = featureId, Parent = parent };
                Add(feature);
            }
            return feature;
        }
    }

    public class SPFeatureReceiverProperties
    {
        public SPFeature Feature { get; set; }
    }

    public abstract class SPFeatureReceiver
    {
        public virtual void FeatureActivated(SPFeatureReceiverProperties properties)
        {
        }

        public virtual void FeatureDeactivating(SPFeatureReceiverProperties properties)
        {
        }

        public virtual void FeatureInstalled(SPFeatureReceiverProperties properties)
        {
        }
    }

    public class SPItemEventDataCollection
    {
        private readonly Dictionary<string, object> submitted = new Dictionary<string, object>();

        public SPItemEventDataCollection()
        {
            ChangedProperties = new Hashtable();
        }

        /// <summary>
        /// The submitted value, or what ChangedProperties adds in its place.
        /// </summary>
        public object this[string fieldName]
        {
            get
            {
                object value;
                if (ChangedProperties.ContainsKey(fieldName))
                {
                    return ChangedProperties[fieldName];
                }
                return submitted.TryGetValue(fieldName, out value) ? value : null;
            }
            set
            {
                submitted[fieldName] = value;
            }
        }

        public Hashtable ChangedProperties { get; private set; }
    }

    public class SPItemEventProperties
    {
        public SPItemEventProperties()
        {
            AfterProperties = new SPItemEventDataCollection();
        }

        public SPList List { get; set; }

        public SPWeb Web { get; set; }

        public string BeforeUrl { get; set; }

        public bool Cancel { get; set; }

        public string ErrorMessage { get; set; }

        public SPItemEventDataCollection AfterProperties { get; private set; }
    }

    public abstract class SPItemEventReceiver
    {
        public virtual void ItemAdding(SPItemEventProperties properties)
        {
        }

        public virtual void ItemUpdating(SPItemEventProperties properties)
        {
        }

        public virtual void ItemDeleting(SPItemEventProperties properties)
        {
        }

        public virtual void ItemAdded(SPItemEventProperties properties)
        {
        }
    }

    public class SPContext
    {
        /// <summary>
        /// SharePoint gives SPContext no public constructor and builds Current from the HTTP
        /// request; here the host builds the context and sets it.
        /// </summary>
        public SPContext(SPWeb web)
        {
            Web = web;
        }

        /// <summary>
        /// The context of the request being served; the host sets it.
        /// </summary>
        public static SPContext Current { get; set; }

        public SPWeb Web { get; private set; }
    }
}

namespace Microsoft.SharePoint.Publishing
{
    public class PublishingWeb
    {
        internal PublishingWeb(SPWeb web)
        {
            Web = web;
            Navigation = new PortalNavigation();
            IncludePagesInNavigation = true;
            IncludeSubSitesInNavigation = true;
            IncludeInCurrentNavigation = true;
            IncludeInGlobalNavigation = true;
        }

        public static bool IsPublishingWeb(SPWeb web)
        {
            return web.PublishingWeb != null;
        }

        public static PublishingWeb GetPublishingWeb(SPWeb web)
        {
            return web.PublishingWeb ?? NotFound.Throw<PublishingWeb>(web.Url);
        }

        public SPWeb Web { get; private set; }

        public bool IncludePagesInNavigation { get; set; }

        public bool IncludeSubSitesInNavigation { get; set; }

        public bool IncludeInCurrentNavigation { get; set; }

        public bool IncludeInGlobalNavigation { get; set; }

        public PortalNavigation Navigation { get; private set; }

        public void Update()
        {
        }
    }

    public class PortalNavigation
    {
        internal PortalNavigation()
        {
            GlobalIncludePages = true;
            CurrentIncludePages = true;
        }

        public bool GlobalIncludePages { get; set; }

        public bool CurrentIncludePages { get; set; }
    }
}

namespace Microsoft.SharePoint.WebPartPages
{
    public class SPLimitedWebPartManager : IDisposable
    {
        internal SPLimitedWebPartManager(SPWeb web)
        {
            Web = web;
            WebParts = new List<WebPart>();
        }

        public SPWeb Web { get; private set; }

        public List<WebPart> WebParts { get; private set; }

        /// <summary>
        /// Saves nothing, while SharePoint stores the web part's changed properties.
        /// </summary>
        public void SaveChanges(WebPart webPart)
        {
        }

        public void Dispose()
        {
        }
    }

    public class XsltListViewWebPart : WebPart
    {
        public string ViewGuid { get; set; }

        public string Toolbar { get; set; }
    }

    public class WebPartPage : System.Web.UI.Page
    {
    }

    public class WebPartZone : System.Web.UI.Control
    {
    }
}

namespace Microsoft.SharePoint.WebControls
{
    using System.Web.UI;

    /// <summary>
    /// These controls render nothing in this stub.
    /// </summary>
    public class LayoutsPageBase : Page
    {
    }

    public class ListFormPageTitle : Control
    {
    }

    public class ListProperty : Control
    {
    }

    public class ListItemProperty : Control
    {
    }

    public class UIVersionedContent : Control
    {
    }

    public class EncodedLiteral : Control
    {
    }

    public class SPSecurityTrimmedControl : Control
    {
    }

    public class SPLinkButton : Control
    {
    }

    public class ClusteredSPLinkButton : Control
    {
    }

    public class SPNavigationManager : Control
    {
    }

    public class DelegateControl : Control
    {
    }

    public class AspMenu : Control
    {
    }

    public class SPHierarchyDataSourceControl : Control
    {
    }

    public class SPRememberScroll : Control
    {
    }

    public class SPTreeView : Control
    {
    }
}

namespace Microsoft.Office.Server.Diagnostics
{
    public static class PortalLog
    {
        public static void LogString(string message)
        {
            // Writes to standard error, while SharePoint writes the message to its ULS trace log.
            Console.Error.WriteLine(message);
        }
    }
}
