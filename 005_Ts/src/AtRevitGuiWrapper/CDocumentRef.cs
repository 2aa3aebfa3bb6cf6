namespace AtRevitGuiWrapper
{
    /// <summary>
    /// Captures the active document when constructed, so a later change of active document is not
    /// reflected.
    /// </summary>
    public unsafe class CDocumentRef
    {
        private CAtRevitDoc* m_pDoc;

        public CDocumentRef()
        {
            m_pDoc = CAtRevitApp.getInstance()->getActiveDoc();
        }
        public int CurrentUnitType()
        {
            // The native unit value cast to int, matching the codes used by CUnitConverter.
            return (int)m_pDoc->unit();
        }
    }
}
