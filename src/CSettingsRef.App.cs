using System;

public unsafe partial class CSettingsRef
{
    /// <summary>The name of the culture the commands run in (e.g. "en-US").</summary>
    public string CultureInfo()
    {
        return m_pSettings->getText(CAtRevitSettings.Culture);
    }

    /// <summary>Writes the settings to the settings file, where the next session reads them.</summary>
    public void SaveSettings()
    {
        m_pSettings->save();
    }

    /// <summary>Frees the two handles made by the constructor; the application's settings and draw context stay.</summary>
    private void ReleaseNative()
    {
        Module1.delete(m_pSettings);
        m_pSettings = null;
        Module1.delete(m_pDrawContext);
        m_pDrawContext = null;
    }
}
