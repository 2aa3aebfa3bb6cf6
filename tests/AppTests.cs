using System;
using System.IO;
using AtRevitCommands;
using AtRevitGuiWrapper;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Xunit;

// The add-in keeps one native application state, the host one updater registry, and the user one settings file per
// machine: tests must not run at the same time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class AppTests
{
    private static UIControlledApplication Host(ProductType product) =>
        new UIControlledApplication(new UIApplication(new Application { Product = product }), new AddInId(Guid.NewGuid()));

    private static Document Doc(UIControlledApplication ui, DisplayUnitType unit)
    {
        var doc = new Document(ui.UIApplication.Application, "d");
        doc.GetUnits().SetFormatOptions(UnitType.UT_Length, new FormatOptions(unit));
        return doc;
    }

    [Fact]
    public void ReactorRegistersItsUpdaterAndHandlersAndShutdownRemovesThem()
    {
        UpdaterRegistry.Clear();
        var ui = Host(ProductType.Architecture);
        var reactor = new Reactor();
        Assert.Equal(Result.Succeeded, reactor.OnStartup(ui));
        var updater = Assert.Single(UpdaterRegistry.GetRegisteredUpdaterInfos());
        Assert.True(updater.IsOptional);
        Assert.Equal(new[] { "ElementIsCurveDrivenFilter" }, updater.Triggers);

        ui.ControlledApplication.RaiseDocumentOpened(Doc(ui, DisplayUnitType.DUT_MILLIMETERS));
        Assert.Equal("Millimeters", new CDocumentRef().CurrentUnitTypeStr());
        ui.ControlledApplication.RaiseDocumentCreated(Doc(ui, DisplayUnitType.DUT_FRACTIONAL_INCHES));
        Assert.Equal((int)new CUnitConverter().Inches(), new CDocumentRef().CurrentUnitType());
        ui.RaiseViewActivated(Doc(ui, DisplayUnitType.DUT_DECIMAL_INCHES), null, null);
        Assert.Equal("Inches", new CDocumentRef().CurrentUnitTypeStr());

        Assert.Equal(Result.Succeeded, reactor.OnShutdown(ui));
        ui.ControlledApplication.RaiseDocumentOpened(Doc(ui, DisplayUnitType.DUT_CENTIMETERS));
        // No handler took the document: the new application state has none, and reads meters.
        Assert.Equal("Meters", new CDocumentRef().CurrentUnitTypeStr());
    }

    [Fact]
    public void ReactorDoesNotStartOnAnExcludedProduct()
    {
        UpdaterRegistry.Clear();
        Assert.Equal(Result.Failed, new Reactor().OnStartup(Host(ProductType.Structure)));
        Assert.Empty(UpdaterRegistry.GetRegisteredUpdaterInfos());
    }

    [Fact]
    public void SavedSettingsAreReadInTheNextSession()
    {
        string path = Module1.SettingsFilePath();
        string kept = File.Exists(path) ? File.ReadAllText(path) : null;
        var ui = Host(ProductType.Architecture);
        try
        {
            using (var settings = new CSettingsRef())
            {
                settings.SetROSteeringLockAngle(38.5);
                settings.SetAutoUpdate(false);
                settings.SaveSettings();
                settings.SetROArticulatingAngle(12.0);
            }
            // The session ends: the application state goes with it.
            new Reactor().OnShutdown(ui);
            using (var settings = new CSettingsRef())
            {
                Assert.Equal(38.5, settings.ROSteeringLockAngle());
                Assert.False(settings.AutoUpdate());
                Assert.NotEqual(12.0, settings.ROArticulatingAngle());
            }
        }
        finally
        {
            if (kept == null) File.Delete(path); else File.WriteAllText(path, kept);
            new Reactor().OnShutdown(ui);
        }
    }

    [Fact]
    public void LengthsConvertBetweenEveryPairOfUnitCodes()
    {
        // Meters in one unit, in the order of the codes: inch, millimetre, foot, metre, centimetre.
        double[] meters = { 0.0254, 0.001, 0.3048, 1.0, 0.01 };
        for (int from = 0; from < meters.Length; from++)
            for (int to = 0; to < meters.Length; to++)
                Assert.Equal(meters[from] / meters[to], new CUnitConverter(from, to).GetScalingFactor(), 9);
        // A code outside the five leaves the length as it is.
        Assert.Equal(2.5, new CUnitConverter().Convert(7, 1, 2.5));
    }
}
