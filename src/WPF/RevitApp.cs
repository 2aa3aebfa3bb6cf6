using System;

namespace WPF
{
    /// <summary>
    /// Where the add-in lives. RevitRibbon makes one at start-up from the host's version; the ribbon
    /// buttons name m_assemblyPath or m_wpfAssemblyPath as the assembly that holds their command, and
    /// the buttons and dialogs load their images from m_imagePath. All the parts build into the one
    /// assembly AtRevit.dll, so both assembly paths name it, and its images are its WPF resources, under
    /// the relative pack address m_imagePath. The path is where the assembly was loaded from (its code
    /// base), which is not where a shadow copy of it runs.
    /// </summary>
    public class RevitApp
    {
        public static string m_assemblyPath = new Uri(typeof(RevitApp).Assembly.CodeBase).LocalPath;
        public static string m_wpfAssemblyPath = m_assemblyPath;
        public static string m_imagePath = "/AtRevit;component/images/";

        private string m_revitVersion;

        public RevitApp(string revitVersion)
        {
            m_revitVersion = revitVersion;
        }
    }
}
