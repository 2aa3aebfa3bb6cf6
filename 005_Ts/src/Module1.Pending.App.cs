// Members still to be written (skeleton): owned by other helpers, declared here so that the application's files build.
using System;
using System.Collections.Generic;

/// <summary>The regeneration (RegenerateDialog's helper) as the updater calls it; the instance method, once written, takes over.</summary>
internal static class CRegeneratePending
{
    public static void Regenerate(this AtRevitCommands.CRegenerate regenerate, Autodesk.Revit.DB.Document doc, ICollection<Autodesk.Revit.DB.ElementId> changedPaths) => throw new NotImplementedException("CRegenerate.Regenerate");
}
