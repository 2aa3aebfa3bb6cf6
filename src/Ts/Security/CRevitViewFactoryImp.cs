/*
 * Hands out the concrete Revit dialog objects behind the authorization layer's abstract dialog
 * types. Each override of the base factory builds a new matching implementation.
 */
namespace Ts.Security
{
    using Ts.Authorization;

    public class CRevitViewFactoryImp : CRevitViewFactoryRef
    {
        /// <summary>
        /// Nothing is cached, so every call on this factory returns a fresh dialog object that the
        /// caller then owns.
        /// </summary>
        public override CRevitAuthorizationDlgRef GetAuthorizationDlgRef()
        {
            return new CRevitAuthorizationDlgRefImp();
        }

        public override CRevitMessageDlgRef GetMessageDlgRef()
        {
            return new CRevitMessageDlgRefImp();
        }

        public override CRevitRequestAuthDlgRef GetRequestAuthDlgRef()
        {
            return new CRevitRequestAuthDlgImp();
        }

        public override CRevitRentalExtendDlgRef GetRentalExtendDlgRef()
        {
            return new CRevitRentalExtendDlgImp();
        }

        public override CRevitRentalNotifyDlgRef GetRentalNotifyDlgRef()
        {
            return new CRevitRentalNotifyDlgImp();
        }

        public override CRevitMapReminderDlgRef GetMapReminderDlgRef()
        {
            return new CRevitMapReminderDlgImp();
        }
    }
}
