using System;
using System.Linq;
using Autodesk.Revit;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using Autodesk.Revit.Attributes;


namespace Ts.Security
{
    /// <summary>
    /// Static entry points that set up and drive the security presenter.
    /// </summary>
    internal class Authorization
    {
        /// <summary>
        /// The order matters: the view factory and app info must exist before the presenter is
        /// initialized. Returns the presenter's result.
        /// </summary>
        public static Boolean InitializeSecurity()
        {
            //Initialize Adapter for View to passing function calls/data from Modal Dialog (Presenter)to/from Window (View) via the Adapter
            CRevitViewFactoryImp viewFactory = new CRevitViewFactoryImp();
            // Registers the dialog adapters through which the presenter opens its windows.
            viewFactory.CreateFactory();

            //Initialize the AppInfo object
            CAtSecurityRevitAppInfo.CreateInstance();

            // create section SplashScreenFactory
            AtRevitCommands.SplashScreenFactory splashScreen = new AtRevitCommands.SplashScreenFactory();
            // This instance is never read afterwards; only its construction is used.
            SetSplashSceen setSplashSceen = new SetSplashSceen(splashScreen);


            //Initialize the String lookup object
            CRevitSecurityPresenterRef.InitializeStringLookup(new CRevitStringIdHandler());

            //Instantiate the Presenter (Modeless Windows Validation)
            return CRevitSecurityPresenterRef.Initialize();


        }

        public static Boolean CheckAuthorization()
        {
            return CRevitSecurityPresenterRef.CheckAuthorization();
        }

        public static Boolean RunCommand()
        {
            return CRevitSecurityPresenterRef.RunCommand();
        }

        public static Boolean UnloadSecurity()
        {
            return CRevitSecurityPresenterRef.UnloadSecurity();
        }



    }
}//end of namespace
