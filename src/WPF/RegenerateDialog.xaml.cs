/*
 * Backs a modal WPF dialog with two option checkboxes whose states come from CSettingsRef and are
 * written back and saved as soon as either one changes. The constructor loads those states and
 * then restores the window position kept in application settings, and closing stores the position
 * again. Pressing OK sets m_ok before closing, for the caller to read afterwards.
 */
using System;
using System.Windows;
using System.Windows.Media.Imaging;
using AtRevitGuiWrapper;
using System.Windows.Controls;
using System.Drawing;

namespace WPF
{
    public partial class RegenerateDialog : Window
    {
        /// <summary>
        /// Single settings object shared by the constructor, which reads both options, and by the
        /// two checkbox handlers, which write them.
        /// </summary>
        private CSettingsRef m_settings = new CSettingsRef();
        private bool m_useCurrentSettings;
        private bool m_useCurrentVehicle;
        /// <summary>
        /// The command reads this after the window closes: true only when OK was pressed.
        /// </summary>
        public bool m_ok;
           
        public RegenerateDialog()
        {
            BitmapFrame icon = BitmapFrame.Create(
                new Uri(RevitApp.m_imagePath + "ATicon.ico", UriKind.RelativeOrAbsolute));
            Icon = icon;

            // Upgrade pulls user settings forward from an earlier application version once, so it
            // runs before any saved setting is read.
            Properties.Settings.Default.UpgradeOnce();
            this.InitializeComponent();

            m_useCurrentSettings = m_settings.UseCurrentSettings();
            m_useCurrentVehicle = m_settings.UseCurrentVehicle();
            bttnUseCurrentSettings.IsChecked = m_useCurrentSettings;
            bttnUseCurrentVehicle.IsChecked = m_useCurrentVehicle;

            // Runs after InitializeComponent, since the clamping below reads the window's Height
            // and Width.
            RestoreWindowSettings();
        }

        /// <summary>
        /// Fires on every close, whether by OK, Cancel or the title bar, so the next dialog reopens
        /// where this one was left.
        /// </summary>
        private void OnDialogClosing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            Properties.Settings.Default.RegenerateDialogTop = this.Top;
            Properties.Settings.Default.RegenerateDialogLeft = this.Left;
            Properties.Settings.Default.Save();
        }

        private void ButtonOK_Click(object sender, RoutedEventArgs e)
        {
            // Set before Close so the flag is already true when ShowDialog returns. Cancel leaves
            // it false.
            m_ok = true;
            Close();
        }

        private void ButtonCancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void ButtonHelp_Click(object sender, RoutedEventArgs e)
        {
            CAtRevitGuiViewRef viewRef = new CAtRevitGuiViewRef();
            int dialogId = viewRef.GetDialogId("RE");
            int helpTopic = viewRef.GetHelpTopicId(dialogId);

            HelpProvider.ShowHelpTopic(helpTopic.ToString());
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {

        }

        private void RestoreWindowSettings()
        {
            // Restore window location.
            if (Properties.Settings.Default.RegenerateDialogTop == -1 ||
                Properties.Settings.Default.RegenerateDialogLeft == -1)
            {
                this.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;
            }
            else
            {
                this.Top = Properties.Settings.Default.RegenerateDialogTop;
                this.Left = Properties.Settings.Default.RegenerateDialogLeft;
            }

            // Set dialog so that the entire dialog is contained on the screen.

            int numMonitors = System.Windows.Forms.SystemInformation.MonitorCount;

            // Clamping happens only on a single monitor. With several monitors, coordinates
            // outside the primary work area can be valid and are kept.
            if (numMonitors == 1)
            {
                if (this.Top < 0)
                {
                    this.Top = 0;
                }

                // For example, a work area bottom of 1040 and a Height of 300 give maxTop 740, so
                // a saved Top of 900 becomes 740 and the bottom edge stays visible.
                double maxTop = System.Windows.SystemParameters.WorkArea.Bottom - this.Height;
                if (this.Top > maxTop)
                {
                    this.Top = maxTop;
                }

                if (this.Left < 0)
                {
                    this.Left = 0;
                }

                double maxLeft = System.Windows.SystemParameters.WorkArea.Right - this.Width;
                if (this.Left > maxLeft)
                {
                    this.Left = maxLeft;
                }
            }
        }

        private void bttnUseCurrentSettingsChecked(object sender, RoutedEventArgs e)
        {
            // IsChecked is nullable, so only an explicit true counts. The value is saved at once,
            // so it persists even if the dialog is then cancelled.
            m_useCurrentSettings = bttnUseCurrentSettings.IsChecked == true;
            m_settings.SetUseCurrentSettings(m_useCurrentSettings);
            m_settings.SaveSettings();
        }

        private void bttnUseCurrentVehicleChecked(object sender, RoutedEventArgs e)
        {
            m_useCurrentVehicle = bttnUseCurrentVehicle.IsChecked == true;
            m_settings.SetUseCurrentVehicle(m_useCurrentVehicle);
            m_settings.SaveSettings();
        }


    }
}
