using Autodesk.Revit;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using Autodesk.Revit.Attributes;
using Ts.Security;

namespace AtRevitCommands
{
    /// <summary>
    /// Second add-in entry point; it starts security when Revit starts and unloads it at exit.
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
    public class Authorization : IExternalApplication
    {
        /// <summary>
        /// initialize autoturn
        /// </summary>
        /// <param name="app"></param>
        /// <returns></returns>

        public Result OnStartup(UIControlledApplication app)
        {
            // The result is ignored, so startup succeeds even when security fails to initialize.
            Ts.Security.Authorization.InitializeSecurity();

            return Result.Succeeded;
        }

        /// <summary>
        /// shut down autoturn
        /// </summary>
        /// <param name="app"></param>
        /// <returns></returns>
        public Result OnShutdown(UIControlledApplication app)
        {
            Ts.Security.Authorization.UnloadSecurity();

            return Result.Succeeded;
        }
    }

}//end of namespace
