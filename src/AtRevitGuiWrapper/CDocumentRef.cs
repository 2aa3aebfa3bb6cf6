/*
 * Reports the active document's length unit, either as a raw code or as a display name.
 */
namespace AtRevitGuiWrapper
{
    public unsafe class CDocumentRef
    {
        private CAtRevitDoc* m_pDoc;

        public CDocumentRef()
        {
            // The active document is fetched once here, so this object does not see a later change
            // of active document.
            m_pDoc = CAtRevitApp.getInstance()->getActiveDoc();
        }
        public int CurrentUnitType()
        {
            return (int)m_pDoc->unit();
        }

        /// <summary>The name of the document's length unit; empty for a code outside the five units.</summary>
        public string CurrentUnitTypeStr()
        {
            // The int from CurrentUnitType is cast back to the enum to pick a name; for example,
            // lutFoot gives "Feet".
            switch ((Ts.Math.enumLengthUnitsType)CurrentUnitType())
            {
                case Ts.Math.enumLengthUnitsType.lutInch: return "Inches";
                case Ts.Math.enumLengthUnitsType.lutMM: return "Millimeters";
                case Ts.Math.enumLengthUnitsType.lutFoot: return "Feet";
                case Ts.Math.enumLengthUnitsType.lutMeter: return "Meters";
                case Ts.Math.enumLengthUnitsType.lutCM: return "Centimeters";
                default: return "";
            }
        }
    }
}
