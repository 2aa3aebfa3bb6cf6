/*
 * Shows the RentalExtendDialog held by this object with the given view ref and returns true only
 * when ShowDialog gives true; every call reuses that same dialog instance.
 */
using System.Windows.Forms;

using TS;
using System;
using AtRevitGuiWrapper;
using TsUtilities;

namespace Ts.Security
{
    public class CRevitRentalExtendDlgImp : CRevitRentalExtendDlgRef
    {
        RentalExtendDialog m_dlg = new RentalExtendDialog();

        public CRevitRentalExtendDlgImp() 
        {
        }

        public override bool OpenRentalExtendDialog(CRevitRentalExtendViewRef viewRef)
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
