using System;
using System.IO;

namespace WPF
{
    /// <summary>
    /// Where the add-in lives. RevitRibbon makes one at start-up from the host's version; the ribbon
    /// buttons name m_assemblyPath or m_wpfAssemblyPath as the assembly that holds their command, and
    /// the buttons and dialogs load their images from m_imagePath. All the parts build into the one
    /// assembly AtRevit.dll, so both assembly paths name it, and its images lie in the images folder
    /// beside it. The path is where the assembly was loaded from (its code base), which is not where a
    /// shadow copy of it runs.
    /// </summary>
    public class RevitApp
    {
        public static string m_assemblyPath = new Uri(typeof(RevitApp).Assembly.CodeBase).LocalPath;
        public static string m_wpfAssemblyPath = m_assemblyPath;
        public static string m_imagePath = Path.Combine(Path.GetDirectoryName(m_assemblyPath), "images") + Path.DirectorySeparatorChar;

        private string m_revitVersion;

        public RevitApp(string revitVersion)
        {
            m_revitVersion = revitVersion;
        }
    }
}
