using System;

namespace Ts.Security
{
    public unsafe partial class CRevitSecurityPresenterRef
    {
        /// <summary>
        /// Starts the presenter at start-up: it asks the license server without opening a dialog
        /// and returns whether this installation is authorized.
        /// </summary>
        public static bool Initialize()
        {
            CRevitSecurityPresenter* pSecurity = CRevitSecurityPresenter.CreateInstance();
            return pSecurity->Initialize();
        }
    }
}
