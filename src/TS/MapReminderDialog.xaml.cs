/*
 * Shows a reminder window whose texts and button actions come from a CRevitMapReminderViewRef,
 * which must be set through SetViewRef before the window is shown.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Windows.Interop;


using Ts;
using Ts.Security;

namespace TS
{
    /// <summary>
    /// Interaction logic for MapReminderDialog.xaml
    /// </summary>
    public partial class MapReminderDialog : Window
    {
        /// <summary>
        /// Null until SetViewRef is called; Window_Loaded and both button handlers dereference it.
        /// </summary>
        CRevitMapReminderViewRef m_viewRef;

        public void SetViewRef(CRevitMapReminderViewRef viewRef)
        {
            m_viewRef = viewRef;
        }

        public MapReminderDialog()
        {
            // Without AppInfo the window keeps its default icon.
            if (ITsSecurityRevitAppInfo.AppInfo != null)
            {
                Uri appLogoUri = new Uri(ITsSecurityRevitAppInfo.AppInfo.GetProgramIconPath(), UriKind.RelativeOrAbsolute);
                this.Icon = System.Windows.Media.Imaging.BitmapFrame.Create(appLogoUri);
            }

            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // The XAML texts carry %1 and %2 placeholders, replaced here with the product name and
            // the expiry month.
            string s = StandaloneReminder1.Text;
            s = s.Replace("%1", m_viewRef.GetProductName());
            s = s.Replace("%2", m_viewRef.GetExpiryMonth());
            StandaloneReminder1.Text = s;

            string ss = StandaloneReminder2.Text;
            ss = ss.Replace("%1", m_viewRef.GetProductName());
            StandaloneReminder2.Text = ss;

            string n = NetworkReminder1.Text;
            n = n.Replace("%1", m_viewRef.GetProductName());
            NetworkReminder1.Text = n;

            // Network mode hides the standalone follow-up text, contact details, email and renewal
            // grid; otherwise only the network text is hidden.
            if(m_viewRef.GetNetwork())
            {
                StandaloneReminder2.Visibility = Visibility.Collapsed;
                ContactInformation.Visibility = Visibility.Collapsed;
                Email.Visibility = Visibility.Collapsed;
                RenewMapGrid.Visibility = Visibility.Collapsed;
            }
            else
                NetworkReminder1.Visibility = Visibility.Collapsed;
        }

		/// <summary>
		/// The window stays open when the view ref's OnOK returns false; true sets DialogResult, so
		/// ShowDialog returns true to the caller.
		/// </summary>
		private void OnOK(object sender, RoutedEventArgs e)
        {
            if (m_viewRef.OnOK())
            {
                this.DialogResult = true;
                this.Close();
            }
		}

        private void OnRenewMap(object sender, RoutedEventArgs e)
        {
            if (m_viewRef.OnRenewMAP())
            {
                this.DialogResult = true;
                this.Close();
            }
        }

    }
}
