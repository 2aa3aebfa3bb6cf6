using System;
using System.Linq;

namespace Ts.Security
{
    /// <summary>
    /// Static entry points into the native security presenter; instances hold no state of their
    /// own.
    /// </summary>
    public unsafe partial class CRevitSecurityPresenterRef : IDisposable
    {
        public CRevitSecurityPresenterRef()
        {
        }

        #region Standard Methods of Command API
        /// <summary>
        /// Register the handler before any check that may show text; this method always returns
        /// true.
        /// </summary>
        public static bool InitializeStringLookup(Ts.Security.IStringIdHandler stringIdHandler)
        {
            CRevitSecurityPresenter.setStringHandler(stringIdHandler);

            return true;
        }

        public static bool CheckAuthorization()
        {
            // CreateInstance is called on every use, and this wrapper keeps no pointer or
            // reference count, so it must hand back a shared instance.
            CRevitSecurityPresenter* pSecurity = CRevitSecurityPresenter.CreateInstance();

            return pSecurity->CheckAuthorization();
        }

        // Standard Methods of Revit Macro Commands
        public static bool RunCommand()
        {
            return true;
        }

        #endregion // Standard Methods of Revit Macro Commands

          #region Application Methods

        /// <summary>
        /// Goes through the same CreateInstance call as CheckAuthorization and returns the native
        /// result unchanged.
        /// </summary>
        public static bool UnloadSecurity()
        {
            CRevitSecurityPresenter* pSecurity = CRevitSecurityPresenter.CreateInstance();
            return pSecurity->UnloadSecurity();
        }
        #endregion // Application Methods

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
