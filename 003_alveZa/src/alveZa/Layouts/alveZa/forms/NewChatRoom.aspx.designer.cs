namespace alveZa.Layouts.alveZa.forms
{
    public partial class NewChatRoom
    {
        protected global::Microsoft.SharePoint.WebControls.ListFormPageTitle ListFormPageTitle1;

        protected global::Microsoft.SharePoint.WebControls.ListProperty ID_LinkTitle;

        protected global::Microsoft.SharePoint.WebControls.ListItemProperty ID_ItemProperty;

        protected global::Microsoft.SharePoint.WebControls.UIVersionedContent UIVersionedContent1;

        protected global::Microsoft.SharePoint.WebControls.UIVersionedContent UIVersionedContent2;

        protected global::Microsoft.SharePoint.WebControls.EncodedLiteral EncodedLiteral1;

        protected global::Microsoft.SharePoint.WebControls.UIVersionedContent UIVersionedContent3;

        protected global::Microsoft.SharePoint.WebControls.EncodedLiteral EncodedLiteral2;

        protected global::Microsoft.SharePoint.WebControls.SPSecurityTrimmedControl SPSecurityTrimmedControl1;

        protected global::Microsoft.SharePoint.WebControls.SPLinkButton idNavLinkViewAll;

        protected global::Microsoft.SharePoint.WebControls.SPNavigationManager QuickLaunchNavigationManager;

        protected global::Microsoft.SharePoint.WebControls.DelegateControl DelegateControl1;

        protected global::System.Web.UI.WebControls.SiteMapDataSource QuickLaunchSiteMap;

        protected global::Microsoft.SharePoint.WebControls.UIVersionedContent UIVersionedContent4;

        protected global::Microsoft.SharePoint.WebControls.AspMenu QuickLaunchMenu;

        protected global::Microsoft.SharePoint.WebControls.UIVersionedContent UIVersionedContent5;

        protected global::Microsoft.SharePoint.WebControls.AspMenu V4QuickLaunchMenu;

        protected global::Microsoft.SharePoint.WebControls.UIVersionedContent UIVersionedContent6;

        protected global::Microsoft.SharePoint.WebControls.SPNavigationManager TreeViewNavigationManager;

        protected global::Microsoft.SharePoint.WebControls.SPLinkButton idNavLinkSiteHierarchy;

        protected global::Microsoft.SharePoint.WebControls.DelegateControl DelegateControl2;

        protected global::Microsoft.SharePoint.WebControls.SPHierarchyDataSourceControl TreeViewDataSource;

        protected global::Microsoft.SharePoint.WebControls.SPRememberScroll TreeViewRememberScroll;

        protected global::Microsoft.SharePoint.WebControls.SPTreeView WebTreeView;

        protected global::Microsoft.SharePoint.WebControls.UIVersionedContent UIVersionedContent7;

        protected global::Microsoft.SharePoint.WebControls.SPNavigationManager TreeViewNavigationManagerV4;

        protected global::Microsoft.SharePoint.WebControls.SPLinkButton idNavLinkSiteHierarchyV4;

        protected global::Microsoft.SharePoint.WebControls.DelegateControl DelegateControl3;

        protected global::Microsoft.SharePoint.WebControls.SPHierarchyDataSourceControl TreeViewDataSourceV4;

        protected global::Microsoft.SharePoint.WebControls.SPRememberScroll TreeViewRememberScrollV4;

        protected global::Microsoft.SharePoint.WebControls.SPTreeView WebTreeViewV4;

        protected global::Microsoft.SharePoint.WebControls.UIVersionedContent PlaceHolderQuickLaunchBottomV3;

        protected global::Microsoft.SharePoint.WebControls.SPLinkButton v3idNavLinkRecycleBin;

        protected global::Microsoft.SharePoint.WebControls.UIVersionedContent PlaceHolderQuickLaunchBottomV4;

        protected global::Microsoft.SharePoint.WebControls.ClusteredSPLinkButton idNavLinkRecycleBin;

        protected global::Microsoft.SharePoint.WebControls.ClusteredSPLinkButton idNavLinkViewAllV4;

        protected global::Microsoft.SharePoint.WebControls.UIVersionedContent UIVersionedContent8;

        protected global::Microsoft.SharePoint.WebPartPages.WebPartZone Main;

        protected global::Microsoft.SharePoint.WebControls.UIVersionedContent UIVersionedContent9;

        protected global::Microsoft.SharePoint.WebControls.UIVersionedContent UIVersionedContent10;
    }
}
