/*
 * Shows the RentalNotifyDialog held by this object with the given view ref and returns true only
 * when ShowDialog gives true.
 */
using System.Windows.Forms;

using TS;
using System;
using AtRevitGuiWrapper;
using TsUtilities;

namespace Ts.Security
{
    public class CRevitRentalNotifyDlgImp : CRevitRentalNotifyDlgRef
    {
        RentalNotifyDialog m_dlg = new RentalNotifyDialog();

        public CRevitRentalNotifyDlgImp() 
        {
        }

        public override bool OpenRentalNotifyDialog(CRevitRentalNotifyViewRef viewRef)
        {
            m_dlg.SetViewRef(viewRef);

            System.Nullable<bool> result = m_dlg.ShowDialog();
            if (result.Equals(true))
                return true;
            else
                return false;
        }

        /// <summary>
        /// Reads the choice from that same dialog instance, so it reflects the last
        /// OpenRentalNotifyDialog call.
        /// </summary>
        public override bool GetDoExtend()
        {
            return m_dlg.GetDoExtend();
        }
    }
}
