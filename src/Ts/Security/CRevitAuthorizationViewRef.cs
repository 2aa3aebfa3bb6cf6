using System;
using System.Linq;

namespace Ts.Security
{
    /// <summary>
    /// Managed side of the native authorization view: holds the licence data shown in the dialog
    /// and forwards each button action to the native view set through SetView.
    /// </summary>
    public unsafe class CRevitAuthorizationViewRef : IDisposable
    {
        private CRevitAuthorizationView* m_pView;
        private CRevitAuthorizationDlgRef m_authorizationDlgRef;

        private string m_productName;
        private string m_platform;
        private string m_version;
        private int m_licenseNumber;
        private int m_installationCode;

        public  CRevitAuthorizationViewRef ()
        {
            // Every On* forwarder dereferences this pointer, so SetView must be called before the
            // dialog can raise any action.
            m_pView = null;
        
            m_licenseNumber = 0;
            m_installationCode = 0;
        }
        public  void  SetView (CRevitAuthorizationView* pView)
        {
            m_pView = pView;
        }
        public void  SetAuthorizationDialog (CRevitAuthorizationDlgRef pDlg)
        {
            m_authorizationDlgRef = pDlg;
        }
        /// <summary>
        /// Requires SetAuthorizationDialog to have been called first; with no dialog set this
        /// throws a null reference.
        /// </summary>
        public bool Open()
        {
            return m_authorizationDlgRef.OpenAuthorizationDialog(this);
        }
        
        /// <summary>
        /// Call this before Open so the dialog reads filled values; until then the strings are null
        /// and both numbers are zero.
        /// </summary>
        public  void  InitializeData (String strProductName, string strPlatform, string strVersion, int licenseNumber, int installationCode)
        {
            m_productName = strProductName;
            m_platform = strPlatform;
            m_version = strVersion;
            m_licenseNumber = licenseNumber;
            m_installationCode = installationCode;
        }
    
        public string GetProductName () { return m_productName; }
        public string GetPlatform () { return m_platform; }
        public string GetVersion () { return m_version; }
        public int GetLicenseNumber () { return m_licenseNumber; }
        public int GetInstallationCode () { return m_installationCode; }
        public int OnRequestAuth()
        {
            return m_pView->OnRequestAuth();
        }
        public bool OnBypassAuth()
        {
            return m_pView->OnBypassAuth();
        }
        /// <summary>
        /// Always reports true, whatever the native view does with the cancel.
        /// </summary>
        public bool OnCancel()
        {
            m_pView->OnCancel();
            return true;
        }
        /// <summary>
        /// Always reports true after handing the purchase request to the native view.
        /// </summary>
        public bool OnPurchase()
        {
            m_pView->OnPurchase();
            return true;
        }
        
        public  void  OnHelp (int helpID)
        {
            m_pView->OnHelp(helpID);
        }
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

        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}
