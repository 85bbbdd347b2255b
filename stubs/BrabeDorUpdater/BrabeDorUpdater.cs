// Stand-in for BrabeDor.Updater.BrabeDorUpdater, the maker's self-updater component, which is not
// in this source and no registry serves. It keeps what it is given, shows the notification icon
// in the tray while started, and contacts no update server.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace BrabeDor.Updater
{
    public class BrabeDorUpdater
    {
        #region Privates

        private string _Name;
        private Guid _Guid;
        private string _PublicKey;
        private string _UpdateUrl;
        private NotifyIcon _NotifyIcon;

        #endregion

        #region Properties

        public Icon NotificationIcon { get; set; }

        #endregion

        public BrabeDorUpdater(string Name, Guid Guid, string PublicKey, string UpdateUrl)
        {
            _Name = Name;
            _Guid = Guid;
            _PublicKey = PublicKey;
            _UpdateUrl = UpdateUrl;
        }

        public void Start()
        {
            _NotifyIcon = new NotifyIcon();
            _NotifyIcon.Icon = NotificationIcon;
            _NotifyIcon.Text = _Name;
            _NotifyIcon.Visible = true;
        }

        public void Cancel()
        {
            if (_NotifyIcon != null)
            {
                _NotifyIcon.Visible = false;
                _NotifyIcon.Dispose();
                _NotifyIcon = null;
            }
        }
    }
}
