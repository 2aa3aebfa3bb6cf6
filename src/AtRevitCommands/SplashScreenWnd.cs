using Autodesk.Revit;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using Autodesk.Revit.Attributes;

namespace AtRevitCommands
{
    [Transaction(TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
    [Journaling(JournalingMode.NoCommandData)]
    public class SplashScreenWnd : IExternalCommand
    {
        //External Command Execution Method
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            // GetInstance must run first so that Instance is set before Show is called on it.
            WPF.SplashScreen.GetInstance();
            WPF.SplashScreen.Instance.Show();
            return Result.Succeeded;
        } // end of Execute Method

    } // end of Class

} // end of Namespace
