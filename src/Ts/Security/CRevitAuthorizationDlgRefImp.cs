/*
 * Opens an AuthorizationDialog for the security layer, building a new dialog on each call and
 * handing it the view ref. Returns true only when the dialog's result is true; false, or a null
 * result, yields false.
 */
using System.Windows.Forms;

using TS;
using System;
using AtRevitGuiWrapper;
using TsUtilities;

namespace Ts.Security
{
    public class CRevitAuthorizationDlgRefImp : CRevitAuthorizationDlgRef
    {
        AuthorizationDialog m_dlg = new AuthorizationDialog();

        public CRevitAuthorizationDlgRefImp() 
        {
        }

        public override bool OpenAuthorizationDialog(CRevitAuthorizationViewRef viewRef)
        {
            AuthorizationDialog dlg = new AuthorizationDialog();
            dlg.SetViewRef(viewRef);

            System.Nullable<bool> result = dlg.ShowDialog();

            if(result.Equals(true))
                return true;
            else
                return false;
        }  
    }
}
