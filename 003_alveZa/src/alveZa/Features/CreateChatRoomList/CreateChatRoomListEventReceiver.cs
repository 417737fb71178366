/*
 * Ensures the site has a list titled "群组", either by creating one from the "ChatRooms" list
 * template or by renaming an existing "聊天室" list, when this site-collection feature is activated.
 * If that list still inherits its permissions, activation then gives it unique permissions that
 * grant Full Control to the account named in Config.Instance.supperAdminGroup. Deactivation
 * force-activates a different site-scoped feature identified by a fixed GUID. ContainsList is a
 * linear title scan that picks the activation branch.
 */
using System;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using Microsoft.SharePoint;

namespace alveZa.Features.CreateChatRoomList
{
    /// <summary>
    /// This class handles events raised during feature activation, deactivation, installation, uninstallation, and upgrade.
    /// </summary>
    /// <remarks>
    /// The GUID attached to this class may be used during packaging and should not be modified.
    /// </remarks>

    [Guid("803f0337-3dd6-41ab-8564-bb6f1463acc5")]
    public class CreateChatRoomListEventReceiver : SPFeatureReceiver
    {
        public override void FeatureActivated(SPFeatureReceiverProperties properties)
        {
            // The cast assumes the feature is scoped to a site collection; any other parent yields
            // null here.
            SPSite spSite = properties.Feature.Parent as SPSite;
            using(SPWeb spWeb = spSite.OpenWeb(""))
            {
                // Only when neither title exists is a new list created; if both exist the else
                // branch still retitles "聊天室", and if only "群组" exists nothing is created or
                // renamed.
                if(!this.ContainsList(spWeb.Lists, "聊天室") && !this.ContainsList(spWeb.Lists, "群组"))
                {
                    SPListTemplate chatRoomTemplate = spWeb.ListTemplates["ChatRooms"];
                    // SharePoint derives the list URL from the name given here, so the list keeps
                    // the ASCII URL "chatrooms" while its display title is changed to "群组" below.
                    Guid newListGUID = spWeb.Lists.Add("chatrooms", "群组列表", chatRoomTemplate);
                    SPList newChatRoomList = spWeb.Lists[newListGUID];
                    newChatRoomList.Title = "群组";
                    newChatRoomList.Update();
                }
                else if(this.ContainsList(spWeb.Lists, "聊天室"))
                {
                    //修改聊天室列表的名为群组
                    SPList chatRoomList = spWeb.Lists["聊天室"];
                    chatRoomList.Title = "群组";
                    chatRoomList.Update();
                }

                // 设置权限
                SPList list = spWeb.Lists["群组"];
                if (null != list)
                {
                    // Running only while permissions are inherited means reactivating the feature
                    // does not add the admin assignment a second time.
                    if (!list.HasUniqueRoleAssignments)
                    {
                        list.OnQuickLaunch = true;

                        // 在服务器场的根级别对站点集合管理员具有“完全控制”权限
                        list.BreakRoleInheritance(false);
                        // Role definitions come from the root web, which is where inherited
                        // permission levels such as "Full Control" are defined.
                        SPRoleDefinitionCollection roleDefinitions = spSite.RootWeb.RoleDefinitions;
                        
                        // EnsureUser resolves the configured account name and adds it to the
                        // site's users if it is not there yet, so the role assignment has a
                        // principal to bind to.
                        SPUser supperAdminUser = spSite.RootWeb.EnsureUser(Config.Instance.supperAdminGroup);
                        SPRoleAssignment supperAdminRole = new SPRoleAssignment(supperAdminUser);
                        SPRoleDefinitionBindingCollection supperAdminBindings = supperAdminRole.RoleDefinitionBindings;
                        supperAdminBindings.Add(Helper.GetRoleDefinition(roleDefinitions, "Full Control"));
                        
                        list.RoleAssignments.Add(supperAdminRole);
                        list.Update();
                    }
                }
            }
        }

        public override void FeatureDeactivating(SPFeatureReceiverProperties properties)
        {
            SPSite spSite = properties.Feature.Parent as SPSite;

            //重新激活带群组的版本
            string chatRoomFeature = "F6924D36-2FA8-4f0b-B16D-06B7250180FA";
            Guid chatRoomFeatureGuid = new Guid(chatRoomFeature);
            // The true argument forces activation even if that feature is already active at site
            // scope.
            spSite.Features.Add(chatRoomFeatureGuid, true, SPFeatureDefinitionScope.Site);
        }

        /// <summary>
        /// Compares titles exactly and case-sensitively, walking every list in the collection; an
        /// empty collection returns false.
        /// </summary>
        private bool ContainsList(SPListCollection listCollection, string listName)
        {
            foreach (SPList list in listCollection)
            {
                if (list.Title == listName) return true;
            }
            return false;
        }

        public override void FeatureInstalled(SPFeatureReceiverProperties properties)
        {
        }
    }
}
