namespace AtRevitCommands
{
    using Autodesk.Revit.Attributes;
    using Autodesk.Revit.DB;
    using Autodesk.Revit.DB.ExtensibleStorage;
    using Autodesk.Revit.UI;
    using Rectangle = Autodesk.Revit.DB.Rectangle;
    using WPF;
    using System.Windows.Forms;
    using Ts;

    /// <summary>
    /// With these attributes Revit opens no transaction for the command and leaves regeneration to
    /// it; journaling records the command data.
    /// </summary>
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual), Journaling(JournalingMode.UsingCommandData)]
    public class InsertProfile : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            // If initialisation returns Failed, the command fails before any dialog is shown.
            if(CCommandInit.RunInit(commandData.Application) == Result.Failed)
            {
                return Result.Failed;
            }

            // Get Revit main windows size and location.  Pass this window to the insert profile dialog.  This
            // is done to make sure the dialog starts up in a visable area.
            Rectangle rect = commandData.Application.MainWindowExtents;
            InsertProfileDialog insertProfileDialog = new InsertProfileDialog(rect);
            insertProfileDialog.ShowDialog();

            // Nothing is inserted unless the dialog set m_ok; a cancelled dialog still returns
            // Succeeded.
            if(insertProfileDialog.m_ok == true)
            {
                CInsertProfile insertProfile = new CInsertProfile();

                if (insertProfileDialog.m_useCurrentVcl == true)
                {
                    insertProfile.Execute(true);
                }
                else
                {
                    insertProfile.Execute(false);
                }
            }


            return Autodesk.Revit.UI.Result.Succeeded;
        }
    }
} 
