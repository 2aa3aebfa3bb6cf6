using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;

/// <summary>
/// Revit dynamic updater; the warning id and the simulation id list are static, so they are shared
/// across every instance.
/// </summary>
internal class CTsReactor : IUpdater
{
	private AddInId m_pAddinID;

	private static bool s_showLicensingErrorMessage;

	private UpdaterId m_pUpdaterID;

	private static FailureDefinitionId m_pWarnId;

	private static List<string> m_pSimIdList;

	static CTsReactor()
	{
		CTsReactor.s_showLicensingErrorMessage = true;
		CTsReactor.m_pSimIdList = new List<string>();
	}

	/// <summary>
	/// A new random GUID per instance means the updater id differs every session and on every
	/// construction.
	/// </summary>
	public CTsReactor(AddInId pId)
	{
		m_pAddinID = pId;
		m_pUpdaterID = new UpdaterId(m_pAddinID, Guid.NewGuid());
	}

	public virtual void SetWarnId(FailureDefinitionId pId)
	{
		CTsReactor.m_pWarnId = pId;
	}

	/// <summary>
	/// Called by the host with the changed path elements (the trigger set in Reactor.OnStartup). With auto update on
	/// and the commands' licence check passed, the simulations that follow them are regenerated; when that fails the
	/// edit stands and the warning is posted.
	/// </summary>
	public virtual void Execute(UpdaterData data)
	{
		Document doc = data.GetDocument();
		bool autoUpdate;
		using (CSettingsRef settings = new CSettingsRef())
		{
			autoUpdate = settings.AutoUpdate();
		}
		if (!autoUpdate)
		{
			return;
		}
		if (!Ts.Security.Authorization.RunCommand())
		{
			// The licensing error is shown once a session.
			if (CTsReactor.s_showLicensingErrorMessage)
			{
				CTsReactor.s_showLicensingErrorMessage = false;
				CRevitSecurityPresenter.ShowMessage(Ts.Security.SecurityStringId.NotAuthorized);
			}
			return;
		}
		try
		{
			new AtRevitCommands.CRegenerate().Regenerate(doc, data.GetModifiedElementIds());
		}
		catch (Exception)
		{
			doc.PostFailure(new FailureMessage(CTsReactor.m_pWarnId));
		}
	}

	public virtual FailureDefinitionId GetWarnId()
	{
		return CTsReactor.m_pWarnId;
	}

	public virtual UpdaterId GetUpdaterId()
	{
		return m_pUpdaterID;
	}

	public virtual string GetUpdaterName()
	{
		return "AutoTURN Updater";
	}

	public virtual string GetAdditionalInformation()
	{
		return "Updates AutoTURN simulations when path elements are changed";
	}

	public virtual ChangePriority GetChangePriority()
	{
		return ChangePriority.Annotations;
	}
}
