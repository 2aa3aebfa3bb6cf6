/*
 * Sets up the add-in when the host starts and tears it down when the host closes. Startup
 * registers an updater that runs on any change to curve-driven elements, defines that updater's
 * warning once, hooks four view and document events to Module1 handlers and calls
 * Module1.GetApplication. Shutdown passes Module1.GetApplication() to Module1.DestroyApplication,
 * then unhooks the same four handlers.
 */
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Events;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Events;
using System;

namespace AtRevitCommands
{
	[Regeneration(RegenerationOption.Manual)]
	[Transaction(TransactionMode.Manual)]
	public class Reactor : IExternalApplication
	{
		public unsafe virtual Result OnStartup(UIControlledApplication pApp)
		{
			Result result;
			// The add-in starts only when the host product is neither of these two values;
			// otherwise startup reports Failed and nothing is registered.
			if (pApp.ControlledApplication.Product != (ProductType)1 && pApp.ControlledApplication.Product != (ProductType)2)
			{
				CTsReactor updater = new CTsReactor(pApp.ActiveAddInId);
				// The warning that the updater posts when it cannot regenerate; its id is shared by every
				// updater, so it is defined once a session.
				if (updater.GetWarnId() == null)
				{
					updater.SetWarnId(new FailureDefinitionId(new Guid("b1d3f0a2-6c4e-4f7a-9e35-2d8c1a7f6e90")));
					FailureDefinition.CreateFailureDefinition(updater.GetWarnId(), FailureSeverity.Warning, "The simulations that follow the changed path could not be regenerated.");
				}
				// The updater must be registered before a trigger can name its id; true makes it
				// optional, so documents it changed open without it.
				UpdaterRegistry.RegisterUpdater(updater, true);
				ElementIsCurveDrivenFilter filter = new ElementIsCurveDrivenFilter();
				ChangeType changeTypeAny = Element.GetChangeTypeAny();
				UpdaterRegistry.AddTrigger(updater.GetUpdaterId(), filter, changeTypeAny);
				pApp.ViewActivated += Module1.OnViewActivated;
				pApp.ControlledApplication.DocumentChanged += Module1.OnDocumentChanged;
				pApp.ControlledApplication.DocumentOpened += Module1.OnDocumentOpened;
				pApp.ControlledApplication.DocumentCreated += Module1.OnDocumentCreated;
				Module1.GetApplication();
				result = Result.Succeeded;
			}
			else
			{
				result = Result.Failed;
			}
			return result;
		}

		public unsafe virtual Result OnShutdown(UIControlledApplication pApp)
		{
			// The native application object is destroyed before the event handlers are unhooked.
			Module1.DestroyApplication(Module1.GetApplication());
			pApp.ViewActivated -= Module1.OnViewActivated;
			pApp.ControlledApplication.DocumentChanged -= Module1.OnDocumentChanged;
			pApp.ControlledApplication.DocumentOpened -= Module1.OnDocumentOpened;
			pApp.ControlledApplication.DocumentCreated -= Module1.OnDocumentCreated;
			return Result.Succeeded;
		}
	}
}
