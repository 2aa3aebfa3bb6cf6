/*
 * Holds a native assembly-details record and reads the vehicle's fields from it at the byte
 * offsets that Module1 gives. SetDetails takes the record and keeps its part count; each getter
 * then reads a string or double at its offset, giving an empty string or 0.0 while no record is
 * held. Dispose(bool) hands the record back to Module1.ReleaseAsmDetails and returns to that empty
 * state.
 */
namespace AtRevitGuiWrapper
{
    /// <summary>The vehicle's details as the library gave them (RetrieveVehicleData hands the native details over).</summary>
    public unsafe partial class CAsmDetailsRef
    {
        internal void SetDetails(Ts.Vehicle.CAsmDetails* pAsmDetails)
        {
            // A record taken earlier is released before the new one replaces it.
            if (m_pAsmDetails != null)
            {
                Module1.ReleaseAsmDetails(m_pAsmDetails);
            }
            m_pAsmDetails = pAsmDetails;
            // Only the part count is copied here; the other fields are read from the record on
            // each getter call.
            m_numberOfParts = *(int*)((byte*)pAsmDetails + Module1.AsmNumParts);
            m_isDataReady = true;
        }

        private string GetString(int offset)
        {
            return m_isDataReady ? Module1.marshal_as((std.StdString*)((byte*)m_pAsmDetails + offset)) : "";
        }

        private double GetDouble(int offset)
        {
            return m_isDataReady ? *(double*)((byte*)m_pAsmDetails + offset) : 0.0;
        }

        public string GetName()
        {
            return GetString(Module1.AsmName);
        }
        public string GetLibrary()
        {
            return GetString(Module1.AsmLibrary);
        }
        public string GetRegion()
        {
            return GetString(Module1.AsmRegion);
        }
        /// <summary>The vehicle's type as the library displays it (hides object.GetType for this class's callers).</summary>
        public new string GetType()
        {
            return GetString(Module1.AsmType);
        }
        public string GetClass()
        {
            return GetString(Module1.AsmClass);
        }
        public double GetLockToLockTime()
        {
            return GetDouble(Module1.AsmLockToLockTime);
        }
        public double GetSteeringLockAngle()
        {
            return GetDouble(Module1.AsmSteeringLockAngle);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (m_pAsmDetails != null)
            {
                Module1.ReleaseAsmDetails(m_pAsmDetails);
                m_pAsmDetails = null;
                m_isDataReady = false;
            }
        }
    }
}
