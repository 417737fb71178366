/*
 * A user control that pairs a Lync presence indicator with a name label, optionally filled from a
 * SIP URI and a display name.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

using Microsoft.Lync.Controls;

namespace GroupInfoPage
{
    public partial class ChatMemberIndicator : UserControl
    {
        public ChatMemberIndicator()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The SIP URI becomes the indicator's Source, which picks the contact whose presence is
        /// shown.
        /// </summary>
        public ChatMemberIndicator(string sip, string userName)
        {
            InitializeComponent();

            this.userName.Content = userName;
            this.presence.Source = sip;
        }

        public PresenceIndicator Presence { get { return this.presence; } }
    }
}
