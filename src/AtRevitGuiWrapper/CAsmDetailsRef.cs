using System;

namespace AtRevitGuiWrapper
{
    public unsafe partial class CAsmDetailsRef : IDisposable
    {
        #region Data Members
        /// <summary>
        /// Native detail pointer. It is null after construction and is not freed anywhere in this
        /// file.
        /// </summary>
        private Ts.Vehicle.CAsmDetails* m_pAsmDetails;
        private int m_numberOfParts;
        private bool m_isDataReady;
        #endregion // Data Members
        public CAsmDetailsRef()
        {
            m_pAsmDetails = null;
            m_isDataReady = false;
        }

        /// <summary>
        /// m_numberOfParts is never set in this file, so this returns zero until another part of
        /// the class assigns it.
        /// </summary>
        public int GetNumberOfParts()
        {
            return m_numberOfParts;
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
