/*
 * Checks the vehicle library as the GUI wrapper's view reads it: grouping the vehicle list by
 * class, library and type, then the demo vehicle's details and those of its second unit. Every
 * view and details object is disposed by its using block.
 */
using AtRevitGuiWrapper;
using Xunit;

public class LibraryTests
{
    [Fact]
    public void GroupingByClassAndLibraryListsTheDemoVehiclesGroups()
    {
        using (var view = new CAtRevitGuiViewRef())
        {
            view.OnGroupByClassChecked();
            Assert.Equal(new[] { "Bus", "Emergency Vehicle", "Passenger Vehicle", "Transport Truck" }, view.GroupList);
            view.OnGroupByLibraryChecked();
            Assert.Equal(new[] { "DEMO", "SAMPLES" }, view.GroupList);
            view.OnGroupByTypeChecked();
            // The type is found by its id rather than by its place in the list, so the check holds
            // whatever order the types come in. The same id must then give the same name through
            // the resource lookup and through the display list.
            int type = view.IdList.IndexOf("4");
            Assert.Equal("Articulated Bus", TS.Properties.Resources.ResourceManager.GetString("ASM_TYPE_" + view.IdList[type]));
            Assert.Equal("Articulated Bus", view.DisplayTypeList[view.DisplayTypeIdList.IndexOf("4")]);
        }
    }

    [Fact]
    public void DemoVehicleDetailsComeFromTheLibrary()
    {
        using (var view = new CAtRevitGuiViewRef())
        using (var details = new CAsmDetailsRef())
        using (var trailer = new CAsmUnitDetailsRef())
        {
            view.RetrieveVehicleData("VEHICLE", "DEMO", details);
            Assert.Equal(("VEHICLE", "DEMO", "Bus", "Local", "Articulated Bus", 2),
                (details.GetName(), details.GetLibrary(), details.GetClass(), details.GetRegion(), details.GetType(), details.GetNumberOfParts()));
            view.RetrieveVehicleUnitData("VEHICLE", "DEMO", 1, trailer);
            Assert.Equal((0, 1, 4, "Articulated Trailer"), (trailer.GetFrontAxleNumber(), trailer.GetRearAxleNumber(), trailer.GetRearTireNumber(), trailer.GetTrailerType()));
            Assert.Equal(3, view.GetCreationUnitCode("VEHICLE", "DEMO"));
            Assert.StartsWith("Demonstration vehicle", view.GetVehicleInfo("VEHICLE", "DEMO"));
        }
    }
}
