/*
 * Code-behind for the dialog that warns a rental is running out. On load it fills the product name
 * and days left into the notices and shows either the network or the standalone notice. OK and
 * Extend Rental each call the view, and when it agrees they close the dialog and record in
 * m_doExtend which of the two was used.
 */
using System;
using System.Windows;

using Ts.Security;

namespace TsUtilities
{
    /// <summary>
    /// Interaction logic for RentalNotifyDialog.xaml. GetDoExtend tells whether the last showing
    /// closed through Extend Rental.
    /// </summary>
    public partial class RentalNotifyDialog : Window
    {
        CRevitRentalNotifyViewRef m_viewRef;
        /// <summary>
        /// Starts false and is set only when OK or Extend closes the dialog through the view, so
        /// closing by the title bar leaves the earlier value.
        /// </summary>
        bool m_doExtend;

        public void SetViewRef(CRevitRentalNotifyViewRef viewRef)
        {
            m_viewRef = viewRef;
        }

        public bool GetDoExtend()
        {
            return m_doExtend;
        }

        public RentalNotifyDialog()
        {
            ProgramIcon.Apply(this);

            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // "%1" is the product name and "%2" the days left.
            RentalNotice.Text = RentalNotice.Text.Replace("%1", m_viewRef.GetProductName()).Replace("%2", m_viewRef.GetNumDays().ToString());
            // For a rental with 5 days left, "%2" in RentalNotice becomes "5"; StandaloneNotice
            // takes only the product name.
            StandaloneNotice.Text = StandaloneNotice.Text.Replace("%1", m_viewRef.GetProductName());

            // A network rental is extended by the administrator, not from here.
            if (m_viewRef.GetNetwork())
            {
                StandaloneNotice.Visibility = Visibility.Collapsed;
                // With ExtendButton collapsed, a network rental cannot reach OnRentalExtend
                // through that button.
                ExtendButton.Visibility = Visibility.Collapsed;
            }
            else
                NetworkNotice.Visibility = Visibility.Collapsed;
        }

        private void OnOK(object sender, RoutedEventArgs e)
        {
            if (m_viewRef.OnOK())
            {
                m_doExtend = false;
                this.DialogResult = true;
                this.Close();
            }
        }

        private void OnRentalExtend(object sender, RoutedEventArgs e)
        {
            if (m_viewRef.OnRentalExtend())
            {
                m_doExtend = true;
                this.DialogResult = true;
                this.Close();
            }
        }
    }
}
