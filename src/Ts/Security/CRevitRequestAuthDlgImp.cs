/*
 * Shows the RequestAuthDialog held by this object and exposes the text of its fields afterwards.
 * OpenRequestAuthDialog passes the view ref and returns true only when ShowDialog yields true. The
 * getters read the edit boxes of that same dialog, so they return what the user typed in the last
 * showing, even after the window has closed.
 */
using System.Windows.Forms;

using TS;
using System;
using AtRevitGuiWrapper;
using TsUtilities;

namespace Ts.Security
{
    public class CRevitRequestAuthDlgImp : CRevitRequestAuthDlgRef
    {
        RequestAuthDialog m_dlg = new RequestAuthDialog();

        public CRevitRequestAuthDlgImp() 
        {
             
        }

        public override bool OpenRequestAuthDialog(CRevitRequestAuthViewRef viewRef)
        {
           

            m_dlg.SetViewRef(viewRef);

            System.Nullable<bool> result = m_dlg.ShowDialog();
            if (result.Equals(true))
                return true;
            else
                return false;
        } 

        /// <summary>
        /// Each getter returns the current Text of one edit box, unchecked and possibly empty, so
        /// they are meant to be called after OpenRequestAuthDialog.
        /// </summary>
        public override String GetRegisteredEmail()
        {
            return m_dlg.EditRegisteredEmail.Text;
        }

        public override String GetName()
        {
            return m_dlg.EditName.Text;
        }

        public override String GetEmail()
        {
            return m_dlg.EditEmail.Text;
        }

        public override String GetPhone()
        {
            return m_dlg.EditPhone.Text;
        }

        public override String GetAddress()
        {
            return m_dlg.EditAddress.Text;
        }

        public override String GetCity()
        {
            return m_dlg.EditCity.Text;
        }

        public override String GetState()
        {
            return m_dlg.EditState.Text;
        }

        public override String GetCountry()
        {
            return m_dlg.EditCountry.Text;
        }
    }
}
