namespace AtRevitCommands
{
    /// <summary>
    /// The splash screen that the security start-up hands to the native application; opening it
    /// shows the WPF splash window.
    /// </summary>
    public class SplashScreenFactory : Ts.CSplashScreenInferace
    {
        public override void Open()
        {
            WPF.SplashScreen.GetInstance();
            WPF.SplashScreen.Instance.Show();
        }
    }
}
