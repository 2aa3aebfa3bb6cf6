using System;
using System.Linq;

namespace Ts.Security
{
    /// <summary>
    /// Abstract source of every dialog the native security core can open; subclasses supply one
    /// getter per dialog type.
    /// </summary>
    public abstract unsafe class CRevitViewFactoryRef : IDisposable
    {
        
        // pure virtual methods
        public abstract CRevitAuthorizationDlgRef GetAuthorizationDlgRef();
        public abstract CRevitMessageDlgRef  GetMessageDlgRef();
        public abstract CRevitRequestAuthDlgRef GetRequestAuthDlgRef();
        public abstract CRevitRentalExtendDlgRef GetRentalExtendDlgRef();
        public abstract CRevitRentalNotifyDlgRef GetRentalNotifyDlgRef();
        public abstract CRevitMapReminderDlgRef GetMapReminderDlgRef();

        public CRevitViewFactoryRef()
        {
        }

        /// <summary>
        /// Registers this object with the native core singleton, so this object must stay alive for
        /// as long as the core may ask it for dialogs.
        /// </summary>
        public virtual void CreateFactory()
        {
            CCore.getInstance()->setViewFactory(this);
        }

        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion

        // Dispose(bool disposing) executes in two distinct scenarios.
        // If disposing equals true, the method has been called directly
        // or indirectly by a user's code. Managed and unmanaged resources
        // can be disposed.
        // If disposing equals false, the method has been called by the
        // runtime from inside the finalizer and you should not reference
        // other objects. Only unmanaged resources can be disposed.
        protected virtual void Dispose(bool disposing)
        {
        }
    }
}
