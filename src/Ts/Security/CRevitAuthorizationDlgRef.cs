using System;
using System.Linq;

namespace Ts.Security
{
    /// <summary>
    /// Abstract dialog opener supplied by the user interface layer; the authorization view calls it
    /// from Open.
    /// </summary>
    public abstract class CRevitAuthorizationDlgRef : IDisposable
    {
        /// <summary>
        /// The return value is passed straight back to the caller of
        /// CRevitAuthorizationViewRef.Open.
        /// </summary>
        public abstract bool OpenAuthorizationDialog(CRevitAuthorizationViewRef viewRef); 

        public CRevitAuthorizationDlgRef()
        {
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
