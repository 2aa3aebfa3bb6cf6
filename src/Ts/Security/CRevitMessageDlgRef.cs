using System;
using System.Linq;

namespace Ts.Security
{
    /// <summary>
    /// Abstract message dialog supplied by the user interface layer so native code can show text
    /// without a direct interface dependency.
    /// </summary>
    public abstract class CRevitMessageDlgRef : IDisposable
    {
        public abstract bool OpenMessageDialog(string message);

        public CRevitMessageDlgRef()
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
