using System;
using System.Linq;

public unsafe partial class CSettingsRef : IDisposable
{
	public CSettingsRef()
	{
        m_pSettings = null;
        m_pDrawContext = null;
        CAtRevitApp* pApp = CAtRevitApp.getInstance();
        // Creates wrapper objects around the application's shared settings and draw context;
        // ReleaseNative frees them on Dispose.
        m_pSettings = CAtRevitSettings.Create(pApp->settings());
        m_pDrawContext = CAtRevitDrawContext.Create(pApp->drawContext());
	}
	
    #region Vehicle Calculation Settings 
	public double ROSteeringLockAngle()
	{
		return m_pSettings->getROSteeringLockAngle();
	}
    public void SetROSteeringLockAngle(double angle)
    {
        m_pSettings->setROSteeringLockAngle(angle);
    }
    public double ROArticulatingAngle()
    {
        return m_pSettings->getROArticulatingAngle();
    }
    
    public void SetROArticulatingAngle(double angle)
    {
        m_pSettings->setROArticulatingAngle(angle);
    }
    public bool AutoUpdate()
    {
        return m_pSettings->getAutoUpdate();
    }
    public void SetAutoUpdate(bool update)
    {
        m_pSettings->setAutoUpdate(update);
    }
	/// <summary>
	/// The licence queries go to the security presenter rather than to m_pSettings.
	/// </summary>
	public bool IsRental()
	{
		return CRevitSecurityPresenter.CreateInstance()->isRental();
	}
	public bool IsEval()
	{
		return CRevitSecurityPresenter.CreateInstance()->isEval();
	}
	public bool GetAutomaticLicenseUpdate()
	{
		return CRevitSecurityPresenter.CreateInstance()->getAutomaticLicenseUpdate();
	}
	public void SetAutomaticLicenseUpdate(bool val)
	{
		CRevitSecurityPresenter.CreateInstance()->setAutomaticLicenseUpdate(val);
	}
    #endregion  // Vehicle Calculation Settings

    #region Path Calculation Settings
    public bool UseCurrentSettings()
    {
        return m_pSettings->getUseCurrentSettings();
    }
    public void SetUseCurrentSettings(bool use)
    {
        m_pSettings->setUseCurrentSettings(use);
    }
    public bool UseCurrentVehicle()
    {
        return m_pSettings->getUseCurrentVehicle();
    }
    public void SetUseCurrentVehicle(bool use)
    {
        m_pSettings->setUseCurrentVehicle(use);
    }
    /// <summary>
    /// Returns the native result code. Pair each call with RestoreLocale, or the changed locale
    /// stays in effect.
    /// </summary>
    public int SetLocale()
    {
        return m_pSettings->setLocale();
    }
    public int RestoreLocale()
    {
        return m_pSettings->restoreLocale();
    }
    #endregion

    // Dispose(bool disposing) executes in two distinct scenarios.
    // If disposing equals true, the method has been called directly
    // or indirectly by a user's code. Managed and unmanaged resources
    // can be disposed.
    // If disposing equals false, the method has been called by the
    // runtime from inside the finalizer and you should not reference
    // other objects. Only unmanaged resources can be disposed.
	protected virtual void Dispose(bool disposing)
	{
		if (disposing)
			ReleaseNative();
	}

    #region IDisposable Members

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    #endregion
    #region Object Members
    private CAtRevitSettings* m_pSettings;
    private CAtRevitDrawContext* m_pDrawContext;
    #endregion
}
