/*
 * Shows a splash image that closes itself. A static field holds the instance that GetInstance
 * creates, and on load the window starts a background thread that sleeps one second and then
 * closes the window through its Dispatcher.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Threading;
using System.Windows.Media.Imaging;
using System.Windows.Resources;



namespace WPF
{
    public partial class SplashScreen : Window
    {
        private Thread waitingThread;
        private static SplashScreen instance = null;

        public SplashScreen()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Each call replaces the stored instance, and Instance stays null until the first call.
        /// </summary>
        public static void GetInstance()
        {
            instance = new SplashScreen();
        }

        public static SplashScreen Instance
        {
            get
            {
                return instance;
            }
        }

        public void waitAndClose()
        {
            Thread.Sleep(1000);
            // Close must run on the thread that owns the window, so Invoke marshals it there and
            // blocks this worker until it is done.
            this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal,
            new Action(delegate()  {  Close();  } )); 
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            waitingThread = new Thread(waitAndClose);
            waitingThread.Start();

            Uri imageFileUri = new Uri(RevitApp.m_imagePath + "AtRevitSplashScreen.bmp", UriKind.RelativeOrAbsolute);
            StreamResourceInfo streamInfo = Application.GetResourceStream(imageFileUri);
            BitmapFrame bitmapFrm = BitmapFrame.Create(streamInfo.Stream);
            splashImage.Source = bitmapFrm;
        }
    }
}
