/*
 * Code-behind for the authorization dialog. On load it fills the product, platform, version,
 * license number and installation code from the view set through SetViewRef. Each button calls the
 * matching method on that view, and the view's answer decides whether the dialog closes. Request,
 * bypass and cancel close it with DialogResult true, true and false; purchase and help leave it
 * open.
 */
using System;
using System.Windows;

using Ts.Security;

namespace TsUtilities
{
    /// <summary>
    /// Interaction logic for AuthorizationDialog.xaml
    /// </summary>
    public partial class AuthorizationDialog : Window
    {
        CRevitAuthorizationViewRef m_viewRef;

        /// <summary>
        /// Must be called before the window loads; Window_Loaded and the buttons use the view.
        /// </summary>
        public void SetViewRef(CRevitAuthorizationViewRef viewRef)
        {
            m_viewRef = viewRef;
        }

        public AuthorizationDialog()
        {
            ProgramIcon.Apply(this);

            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            ProductName.Text = m_viewRef.GetProductName();
            Platform.Text = m_viewRef.GetPlatform();
            Version.Text = m_viewRef.GetVersion();
            // The license number and installation code come from the view as non-strings, so they
            // are shown through ToString.
            LicenseNumber.Text = m_viewRef.GetLicenseNumber().ToString();
            InstallationCode.Text = m_viewRef.GetInstallationCode().ToString();
        }

        private void OnRequestAuth(object sender, RoutedEventArgs e)
        {
            // The dialog closes once the request has been taken.
            if (m_viewRef.OnRequestAuth() == CRevitSecurityPresenter.IDOK)
            {
                this.DialogResult = true;
                this.Close();
            }
        }

        private void OnBypassAuth(object sender, RoutedEventArgs e)
        {
            // Unlike OnRequestAuth, whose result is compared with CRevitSecurityPresenter.IDOK,
            // the bypass call answers with a plain bool.
            if (m_viewRef.OnBypassAuth())
            {
                this.DialogResult = true;
                this.Close();
            }
        }

        private void OnPurchase(object sender, RoutedEventArgs e)
        {
            m_viewRef.OnPurchase();
        }

        private void OnHelp(object sender, RoutedEventArgs e)
        {
            // The help id sent is AuthorizationHelp, which CRevitStringIdHandler turns into
            // SECURITY_AUTHORIZATION_HELP.
            m_viewRef.OnHelp((int)SecurityStringId.AuthorizationHelp);
        }

        private void OnCancel(object sender, RoutedEventArgs e)
        {
            if (m_viewRef.OnCancel())
            {
                // WPF lets DialogResult be set only on a window opened with ShowDialog; setting it
                // on a window opened with Show throws.
                this.DialogResult = false;
                this.Close();
            }
        }
    }
}
