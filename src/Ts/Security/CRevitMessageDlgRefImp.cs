/*
 * Shows a message in an OK-only box titled with the program name from ITsSecurityRevitAppInfo, or
 * with an empty title when no AppInfo exists, and returns whether the result was OK.
 */
using System.Windows.Forms;
using System.Windows;

using TS;
using System;
using AtRevitGuiWrapper;
using TsUtilities;

namespace Ts.Security
{
    public class CRevitMessageDlgRefImp : CRevitMessageDlgRef
    {
        public override bool OpenMessageDialog(string message) 
        {
            String programName = "";

            if(ITsSecurityRevitAppInfo.AppInfo != null)
                programName = ITsSecurityRevitAppInfo.AppInfo.GetProgramName();

            MessageBoxResult result = System.Windows.MessageBox.Show(message, programName, System.Windows.MessageBoxButton.OK);
            if(result == MessageBoxResult.OK)
                return true;
            else
                return false;
        } 

    }
}
