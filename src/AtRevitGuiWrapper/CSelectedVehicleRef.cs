/*
 * Reads and writes the current vehicle selection (number of parts, vehicle, library, profile type
 * and file, class, region and index name) through the application's settings object. It holds no
 * values of its own; the constructor takes the settings pointer from the application, and each
 * later call reads or writes through it.
 */
namespace AtRevitGuiWrapper
{
	public unsafe class CSelectedVehicleRef
	{
        private CAtRevitSettings* m_pSettings;

		public CSelectedVehicleRef()
		{
            CAtRevitApp* pApp = CAtRevitApp.getInstance();
            // The pointer is taken once, so every accessor below uses the settings object that
            // existed at construction.
            m_pSettings = pApp->settings();
		}

        public void SetCurrentNumberOfParts(int numberOfParts)
        {
        // No range check here, so zero or a negative count is stored as given.
        m_pSettings->setNumberOfParts(numberOfParts);
        }
        public int CurrentNumberOfParts()
        {
        return m_pSettings->numberOfParts();
        }

        // The current vehicle's texts, kept in the application's settings.
        public string CurrentVehicle() { return m_pSettings->getText(CAtRevitSettings.Vehicle); }
        public string CurrentLibrary() { return m_pSettings->getText(CAtRevitSettings.Library); }
        public string CurrentProfileType() { return m_pSettings->getText(CAtRevitSettings.ProfileType); }
        public string CurrentProfileTypeFilename() { return m_pSettings->getText(CAtRevitSettings.ProfileTypeFilename); }
        public string CurrentVehicleClass() { return m_pSettings->getText(CAtRevitSettings.VehicleClass); }
        public string CurrentVehicleRegion() { return m_pSettings->getText(CAtRevitSettings.Region); }
        public string CurrentIndexName() { return m_pSettings->getText(CAtRevitSettings.IndexName); }
        /// <summary>
        /// Each setter pairs with the getter reading the same key, e.g. SetCurrentClass with
        /// CurrentVehicleClass and SetCurrentRegion with CurrentVehicleRegion.
        /// </summary>
        public void SetCurrentVehicle(string name) { m_pSettings->setText(CAtRevitSettings.Vehicle, name); }
        public void SetCurrentLibrary(string library) { m_pSettings->setText(CAtRevitSettings.Library, library); }
        public void SetCurrentProfileType(string type) { m_pSettings->setText(CAtRevitSettings.ProfileType, type); }
        public void SetCurrentProfileTypeFilename(string filename) { m_pSettings->setText(CAtRevitSettings.ProfileTypeFilename, filename); }
        public void SetCurrentClass(string vehicleClass) { m_pSettings->setText(CAtRevitSettings.VehicleClass, vehicleClass); }
        public void SetCurrentRegion(string region) { m_pSettings->setText(CAtRevitSettings.Region, region); }
        public void SetCurrentIndexName(string indexName) { m_pSettings->setText(CAtRevitSettings.IndexName, indexName); }
	}
}
