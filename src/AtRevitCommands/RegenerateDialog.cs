namespace AtRevitCommands
{
    using System;
    using Autodesk.Revit.Attributes;
    using Autodesk.Revit.DB;
    using Autodesk.Revit.UI;
    using Ts;

    /// <summary>
    /// Declared as InsertProfile is: the host opens no transaction for the command (the regeneration opens its own) and
    /// leaves regeneration to it; journaling records the command data.
    /// </summary>
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual), Journaling(JournalingMode.UsingCommandData)]
    public class RegenerateDialog : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            // If initialisation returns Failed, the command fails before any dialog is shown.
            if(CCommandInit.RunInit(commandData.Application) == Result.Failed)
            {
                return Result.Failed;
            }

            // The dialog saves "use current settings" and "use current vehicle" as its check boxes change; nothing is
            // regenerated unless it is closed with OK.
            WPF.RegenerateDialog regenerateDialog = new WPF.RegenerateDialog();
            regenerateDialog.ShowDialog();

            if(regenerateDialog.m_ok == true)
            {
                return Regenerate(commandData, ref message);
            }

            return Result.Succeeded;
        }

        /// <summary>
        /// What the command does once its dialog is closed with OK: every simulation of the active document is
        /// regenerated with the settings the dialog saved. It touches no window, so it also runs where WPF does not.
        /// </summary>
        internal static Result Regenerate(ExternalCommandData commandData, ref string message)
        {
            try
            {
                new CRegenerate().Regenerate(commandData.Application.ActiveUIDocument.Document, null);
            }
            catch (InvalidOperationException e)
            {
                message = e.Message;
                return Result.Failed;
            }
            return Result.Succeeded;
        }
    }
}
