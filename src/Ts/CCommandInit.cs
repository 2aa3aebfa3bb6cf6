/*
 * Initializes the shared native application when Revit runs this command, except on Vasari or LT
 * products.
 */
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.UI;

namespace Ts
{
    public class CCommandInit
    {
        public CCommandInit()
        {
        }

        public static unsafe Result RunInit(UIApplication app)
        {
            // On those two product types the command returns Failed and skips Initialize.
            if (app.Application.Product != ProductType.Vasari && app.Application.Product != ProductType.LT)
            {
                CAtRevitApp.getInstance()->Initialize();
                return Result.Succeeded;
            }
            return Result.Failed;
        }
    }
}
