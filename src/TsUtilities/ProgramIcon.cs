using System;
using System.Windows;

using Ts.Security;

namespace TsUtilities
{
    internal static class ProgramIcon
    {
        /// <summary>
        /// Gives a license dialog the program's icon; without app info the window keeps its
        /// default icon.
        /// </summary>
        internal static void Apply(Window window)
        {
            if (ITsSecurityRevitAppInfo.AppInfo != null)
            {
                Uri appLogoUri = new Uri(ITsSecurityRevitAppInfo.AppInfo.GetProgramIconPath(), UriKind.RelativeOrAbsolute);
                window.Icon = System.Windows.Media.Imaging.BitmapFrame.Create(appLogoUri);
            }
        }
    }
}
