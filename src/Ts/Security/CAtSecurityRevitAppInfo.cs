using System;

namespace Ts.Security
{
    /// <summary>
    /// What the license dialogs show of the program: its name and icon. AppInfo is the instance
    /// registered at start-up; the dialogs check it for null.
    /// </summary>
    public abstract class ITsSecurityRevitAppInfo
    {
        public static ITsSecurityRevitAppInfo AppInfo;

        public abstract string GetProgramName();

        public abstract string GetProgramIconPath();
    }

    public class CAtSecurityRevitAppInfo : ITsSecurityRevitAppInfo
    {
        public static void CreateInstance()
        {
            AppInfo = new CAtSecurityRevitAppInfo();
        }

        public override string GetProgramName()
        {
            return TS.Properties.Resources.SECURITY_PRODUCT_NAME;
        }

        public override string GetProgramIconPath()
        {
            return WPF.RevitApp.m_imagePath + "ATicon.ico";
        }
    }
}
