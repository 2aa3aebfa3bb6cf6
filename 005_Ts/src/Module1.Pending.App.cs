// Members still to be written (skeleton): owned by other helpers, declared here so that the application's files build.
using System;
using System.Collections.Generic;

/// <summary>The regeneration (RegenerateDialog's helper) as the updater calls it; the instance method, once written, takes over.</summary>
internal static class CRegeneratePending
{
    public static void Regenerate(this AtRevitCommands.CRegenerate regenerate, Autodesk.Revit.DB.Document doc, ICollection<Autodesk.Revit.DB.ElementId> changedPaths) => throw new NotImplementedException("CRegenerate.Regenerate");
}

public unsafe partial struct CRevitSecurityPresenter
{
    public static CRevitSecurityPresenter* CreateInstance() => throw new NotImplementedException("CRevitSecurityPresenter.CreateInstance");
    public bool isRental() => throw new NotImplementedException("isRental");
    public bool isEval() => throw new NotImplementedException("isEval");
    public bool getAutomaticLicenseUpdate() => throw new NotImplementedException("getAutomaticLicenseUpdate");
    public void setAutomaticLicenseUpdate(bool p0) => throw new NotImplementedException("setAutomaticLicenseUpdate");
}

internal unsafe partial class Module1
{
    internal static void vnb(nx* p0, Ts.CSplashScreenInferace p1) => throw new NotImplementedException("vnb");
}
