using System;
using System.Windows;

using Ts.Security;

namespace TsUtilities
{
    /// <summary>
    /// Interaction logic for RequestAuthDialog.xaml. The view reads the Edit* boxes after the
    /// dialog has closed.
    /// </summary>
    public partial class RequestAuthDialog : Window
    {
        CRevitRequestAuthViewRef m_viewRef;

        public void SetViewRef(CRevitRequestAuthViewRef viewRef)
        {
            m_viewRef = viewRef;
        }

        public RequestAuthDialog()
        {
            ProgramIcon.Apply(this);

            InitializeComponent();
        }

        private void OnOK(object sender, RoutedEventArgs e)
        {
            // The dialog closes only when the request has been taken.
            if (m_viewRef.OnOK())
            {
                this.DialogResult = true;
                this.Close();
            }
        }

        private void OnHelp(object sender, RoutedEventArgs e)
        {
            m_viewRef.OnHelp((int)SecurityStringId.RequestAuthHelp);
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
