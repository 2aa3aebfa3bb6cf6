using System;
using System.Configuration;
using System.Diagnostics;
using System.IO;

namespace WPF
{
    /// <summary>
    /// Opens the help file, at a topic, and the add-in's web pages the way the host opens a file or
    /// page: the system starts whatever is registered for it. The pages' addresses are settings in
    /// AtRevit.dll.config beside the assembly; the help file, help/AtRevitHelp.html, ships beside it too.
    /// </summary>
    public static class HelpProvider
    {
        /// <summary>What opens a file or page; a test (or the example) sets it to see the target without launching anything.</summary>
        public static Action<string> Open = target => Process.Start(target);

        public static string HelpFile
        {
            get { return Path.Combine(Path.GetDirectoryName(RevitApp.m_assemblyPath), "help", "AtRevitHelp.html"); }
        }

        /// <summary>Opens the help file at its first page.</summary>
        public static void ShowHelp()
        {
            Open(new Uri(HelpFile).AbsoluteUri);
        }

        /// <summary>Opens the help file at the topic (a number that CAtRevitGuiViewRef.GetHelpTopicId gives).</summary>
        public static void ShowHelpTopic(string topicId)
        {
            Open(new Uri(HelpFile).AbsoluteUri + "#" + topicId);
        }

        /// <summary>The address named key in the assembly's settings file.</summary>
        public static string Address(string key)
        {
            return ConfigurationManager.OpenExeConfiguration(RevitApp.m_assemblyPath).AppSettings.Settings[key].Value;
        }
    }
}
