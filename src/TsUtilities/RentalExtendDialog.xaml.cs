/*
 * Code-behind for the rental extension dialog. On load it puts the product name into both notices
 * from the XAML and keeps only the one that fits whether the rental has ended. It also shows the
 * version, license number and installation code. Request, purchase and cancel each call the view,
 * and the dialog closes only when the view agrees.
 */
using System;
using System.Windows;

using Ts.Security;

namespace TsUtilities
{
    /// <summary>
    /// Interaction logic for RentalExtendDialog.xaml
    /// </summary>
    public partial class RentalExtendDialog : Window
    {
        CRevitRentalExtendViewRef m_viewRef;

        public void SetViewRef(CRevitRentalExtendViewRef viewRef)
        {
            m_viewRef = viewRef;
        }

        public RentalExtendDialog()
        {
            ProgramIcon.Apply(this);

            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // "%1" is the product name; an ended rental and one still running get different notices.
            ExpiredNotice.Text = ExpiredNotice.Text.Replace("%1", m_viewRef.GetProductName());
            // Both notices are filled even though one is hidden just after, so the text is right
            // whichever notice stays.
            ExtendNotice.Text = ExtendNotice.Text.Replace("%1", m_viewRef.GetProductName());
            // Exactly one notice remains visible: an ended rental hides ExtendNotice, and a
            // running one hides ExpiredNotice.
            if (m_viewRef.GetRentalExpired())
                ExtendNotice.Visibility = Visibility.Collapsed;
            else
                ExpiredNotice.Visibility = Visibility.Collapsed;

            Version.Text = m_viewRef.GetVersion();
            LicenseNumber.Text = m_viewRef.GetLicenseNumber().ToString();
            InstallationCode.Text = m_viewRef.GetInstallationCode().ToString();
        }

        private void OnRequestAuth(object sender, RoutedEventArgs e)
        {
            if (m_viewRef.OnRequestAuth())
            {
                this.DialogResult = true;
                this.Close();
            }
        }

        private void OnPurchase(object sender, RoutedEventArgs e)
        {
            // Here a purchase the view accepts closes the dialog with true, whereas the
            // authorization dialog's purchase button leaves its window open.
            if (m_viewRef.OnPurchase())
            {
                this.DialogResult = true;
                this.Close();
            }
        }

        private void OnCancel(object sender, RoutedEventArgs e)
        {
            if (m_viewRef.OnCancel())
            {
                this.DialogResult = false;
                this.Close();
            }
        }
    }
}
