using System;

namespace AtRevitGuiWrapper
{
    public unsafe partial class CAsmDetailsRef : IDisposable
    {
        #region Data Members
        /// <summary>
        /// Native detail pointer. It is null after construction; SetDetails sets it (releasing the one
        /// before) and Dispose releases it.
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
        /// The vehicle's number of parts, as SetDetails reads it from the details; zero until
        /// SetDetails runs.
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
