/*
 * Offers a choice between the current-Vcl and select-Vcl options and centres itself over a window
 * whose extents the caller passes in. After the dialog closes, the caller reads the public m_ok
 * and m_useCurrentVcl fields: OK stores the radio choice and sets m_ok, while Cancel leaves m_ok
 * false. Help looks up a topic through the GUI wrapper.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;

namespace WPF
{
    /// <summary>
    /// Interaction logic for InsertProfileDialog.xaml
    /// </summary>
    public partial class InsertProfileDialog
    {
        /// <summary>
        /// Starts true to match the checked bttnUseCurrentVcl and is overwritten only by OK, so
        /// after Cancel it keeps its previous value.
        /// </summary>
        public bool m_useCurrentVcl = true;
        public bool m_ok;
        Autodesk.Revit.DB.Rectangle m_mainWinExtents;

        public InsertProfileDialog(Autodesk.Revit.DB.Rectangle mainWinExtents)
        {
            //Set the Icon
            Uri appLogoUri = new Uri(RevitApp.m_imagePath + "ATicon.ico", UriKind.RelativeOrAbsolute);
            this.Icon = System.Windows.Media.Imaging.BitmapFrame.Create(appLogoUri);

            //Initialize the user interface
            InitializeComponent();

            // Centring waits for Loaded because ActualWidth and ActualHeight are zero before
            // layout.
            this.Loaded += new System.Windows.RoutedEventHandler(Window_Loaded);

            m_mainWinExtents = mainWinExtents;

            //Initialize the UI controls
            this.bttnUseCurrentVcl.IsChecked = true;
            this.bttnSelectVcl.IsChecked = false;


        }

        // Method to handle the Loaded event of the Window
        void Window_Loaded(object sender, RoutedEventArgs e)
        {
            //form is called on centre
            Point p = new Point();
            // Midpoint of the passed extents: for example, Left 100 and Right 1100 give X 600, and
            // a 400-wide dialog then gets Left 400.
            p.X = ((m_mainWinExtents.Right - m_mainWinExtents.Left) / 2.0) + m_mainWinExtents.Left;
            p.Y = ((m_mainWinExtents.Bottom - m_mainWinExtents.Top) / 2.0) + m_mainWinExtents.Top;
            this.Left = p.X - (this.ActualWidth / 2.0);
            this.Top = p.Y - (this.ActualHeight / 2.0);
        }



        // Method to handle the events of the buttons
        void ButtonOK_Click(object sender, RoutedEventArgs e)
        {
            // IsChecked is a bool?, so a null state counts as not using the current Vcl.
            m_useCurrentVcl = this.bttnUseCurrentVcl.IsChecked == true;

            m_ok = true;
            this.Close();
        }

        void ButtonCancel_Click(object sender, RoutedEventArgs e)
        {
            m_ok = false;
            this.Close();
        }

        void ButtonHelp_Click(object sender, RoutedEventArgs e)
        {
            AtRevitGuiWrapper.CAtRevitGuiViewRef viewRef = new AtRevitGuiWrapper.CAtRevitGuiViewRef();

            // The "IP" key gives this dialog's id, which the wrapper maps to the help topic shown.
            int dialogId = viewRef.GetDialogId("IP");
            int helpId = viewRef.GetHelpTopicId(dialogId);

            HelpProvider.ShowHelpTopic(helpId.ToString());
        }
    }
}
