/*
 * Item event receiver that acts only on lists whose base template is 10000; for any other list
 * every handler returns at once. When an item is being added, it cancels the add with an error
 * unless the file extension is in the allowed set. If the extension is allowed, it fills
 * MeetingHoster with the current user's ID when no value was supplied. The updating, deleting and
 * added handlers perform only the template check.
 */
using System;
using System.Security.Permissions;
using Microsoft.SharePoint;
using System.Collections.Generic;
namespace alveZa.MeetingRecordsEventReceiver
{
    /// <summary>
    /// 会议列表事件接收者
    /// </summary>
    public class MeetingRecordsEventReceiver : SPItemEventReceiver
    {

        #region itemadding
        /// <summary>
        /// 会议列表项正在添加中
        /// </summary>
        public override void ItemAdding(SPItemEventProperties properties)
        {
            #region 控制上传会议视频的格式
            if (properties.List == null || properties.List.BaseTemplate.ToString() != "10000")
            {
                return;
            }
            //上传格式控制
            string[] formats = new string[] { "wmv", "wma", "avi", "mpg", "mp3", "mp4" };
            string url = properties.BeforeUrl;
            // Takes the text after the last dot, so "x/talk.MP4" gives "MP4", which the
            // case-sensitive Contains rejects. With no dot, LastIndexOf gives -1 and the whole URL
            // is compared.
            string extension = url.Substring(url.LastIndexOf('.') + 1);
            List<string> formatList = new List<string>(formats);
            if (!formatList.Contains(extension))
            {
                properties.ErrorMessage = "对不起，只允许上传 wmv;wma;avi;mpg;mp3;mp4";
                // Cancel stops the add, and ErrorMessage is the text reported back to the user.
                properties.Cancel = true;
                return;
            }
            #endregion
            #region 控制记录人字段
            object value = properties.AfterProperties["MeetingHoster"];
            // Only a missing value is filled in, so a hoster supplied with the item is kept. The
            // user is stored by ID through ChangedProperties.
            if (value == null)
            {
                SPUser user = properties.Web.CurrentUser;
                properties.AfterProperties.ChangedProperties.Add("MeetingHoster", user.ID);
            }
            #endregion
        }
        #endregion
        #region itemupdating
        /// <summary>
        /// 会议列表项正在更 新中
        /// </summary>
        public override void ItemUpdating(SPItemEventProperties properties)
        {
            if (properties.List == null || properties.List.BaseTemplate.ToString() != "10000")
            {
                return;
            }
        }
        #endregion
        #region itemdeleting
        /// <summary>
        /// 会议列表项正在删除中
        /// </summary>
        public override void ItemDeleting(SPItemEventProperties properties)
        {
            if (properties.List == null || properties.List.BaseTemplate.ToString() != "10000")
            {
                return;
            }
        }
        #endregion
        #region itemadded
        /// <summary>
        /// 会议列表项已经添加
        /// </summary>
        public override void ItemAdded(SPItemEventProperties properties)
        {

            if (properties.List == null || properties.List.BaseTemplate.ToString() != "10000")
            {
                return;
            }

        }
        #endregion
    }
}
