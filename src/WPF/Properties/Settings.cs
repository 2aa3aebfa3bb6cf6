namespace WPF.Properties {
    internal sealed partial class Settings {
        /// <summary>
        /// Carries an earlier application version's saved settings forward, once: UpgradeRequired
        /// then stays false, so later calls keep the settings saved since.
        /// </summary>
        public void UpgradeOnce() {
            if (UpgradeRequired) {
                Upgrade();
                UpgradeRequired = false;
            }
        }
    }
}
