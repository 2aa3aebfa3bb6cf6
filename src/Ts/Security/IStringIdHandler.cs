using System;
using System.Linq;

namespace Ts.Security
{
    /// <summary>
    /// Maps numeric string ids from native code to display text; an implementation is registered
    /// through CRevitSecurityPresenterRef.InitializeStringLookup.
    /// </summary>
    public abstract class IStringIdHandler : IDisposable
    {
        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion
        public abstract string ConvertStringId(int origId);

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
