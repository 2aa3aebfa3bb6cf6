/*
 * Shows the single MapReminderDialog created with this object after giving it this call's view
 * ref. Returns true only when ShowDialog yields true, which the dialog sets when the view ref
 * accepts OK or renewal.
 */
using System.Windows.Forms;

using TS;
using System;
using AtRevitGuiWrapper;
using TsUtilities;

namespace Ts.Security
{
    public class CRevitMapReminderDlgImp : CRevitMapReminderDlgRef
    {
        MapReminderDialog m_dlg = new MapReminderDialog();

        public CRevitMapReminderDlgImp() 
        {
        }

        public override bool OpenMapReminderDialog(CRevitMapReminderViewRef viewRef)
        {
            m_dlg.SetViewRef(viewRef);

            System.Nullable<bool> result = m_dlg.ShowDialog();
            if (result.Equals(true))
                return true;
            else
                return false;
        }
    }
}
