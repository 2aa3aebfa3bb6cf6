using System;
using System.Globalization;
using System.Windows;
using System.Windows.Media.Imaging;

namespace WPF
{
    /// <summary>
    /// The settings dialog, modeless: the steering lock and articulating angles, auto update and the
    /// automatic licence update, saved through CSettingsRef on OK. The culture the ribbon starts in is
    /// shown; CSettingsRef offers no way to change it.
    /// </summary>
    public partial class SettingsDialog : Window
    {
        private static SettingsDialog instance;
        private CSettingsRef m_settings = new CSettingsRef();

        public static void GetInstance()
        {
            instance = new SettingsDialog();
        }

        public static SettingsDialog Instance
        {
            get { return instance; }
        }

        private SettingsDialog()
        {
            Icon = BitmapFrame.Create(new Uri(RevitApp.m_imagePath + "ATicon.ico", UriKind.RelativeOrAbsolute));
            InitializeComponent();

            txtSteeringLockAngle.Text = m_settings.ROSteeringLockAngle().ToString(CultureInfo.CurrentCulture);
            txtArticulatingAngle.Text = m_settings.ROArticulatingAngle().ToString(CultureInfo.CurrentCulture);
            chkAutoUpdate.IsChecked = m_settings.AutoUpdate();
            chkAutomaticLicenseUpdate.IsChecked = m_settings.GetAutomaticLicenseUpdate();
            txtCulture.Text = m_settings.CultureInfo();
        }

        /// <summary>
        /// Closes the dialog without saving (the host is shutting down).
        /// </summary>
        public void ExitDialog()
        {
            Close();
        }

        /// <summary>
        /// An angle that does not read as a number keeps its saved value.
        /// </summary>
        private void ButtonOk_Click(object sender, RoutedEventArgs e)
        {
            double angle;
            if (double.TryParse(txtSteeringLockAngle.Text, NumberStyles.Float, CultureInfo.CurrentCulture, out angle))
            {
                m_settings.SetROSteeringLockAngle(angle);
            }
            if (double.TryParse(txtArticulatingAngle.Text, NumberStyles.Float, CultureInfo.CurrentCulture, out angle))
            {
                m_settings.SetROArticulatingAngle(angle);
            }
            m_settings.SetAutoUpdate(chkAutoUpdate.IsChecked == true);
            m_settings.SetAutomaticLicenseUpdate(chkAutomaticLicenseUpdate.IsChecked == true);
            m_settings.SaveSettings();
            Close();
        }

        private void ButtonCancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void OnWindowClosing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // instance is cleared so the Settings command builds a new dialog next time.
            instance = null;
        }
    }
}
