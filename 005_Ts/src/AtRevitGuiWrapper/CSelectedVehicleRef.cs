namespace AtRevitGuiWrapper
{
	public unsafe class CSelectedVehicleRef
	{
        private CAtRevitSettings* m_pSettings;

		public CSelectedVehicleRef()
		{
            CAtRevitApp* pApp = CAtRevitApp.getInstance();
            m_pSettings = pApp->settings();
		}

        public void SetCurrentNumberOfParts(int numberOfParts)
        {
        m_pSettings->setNumberOfParts(numberOfParts);
        }
        public int CurrentNumberOfParts()
        {
        return m_pSettings->numberOfParts();
        }
	}
}
