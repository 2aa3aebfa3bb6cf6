using System;
using System.Linq;
using AtRevitCommands;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Events;
using Autodesk.Revit.UI;
using Xunit;

// The insert profile command after its dialog, with the current vehicle: the demo articulated bus drawn in feet.
public class InsertProfileTests
{
    private const double Feet = 1 / 0.3048;

    private static bool Joins(DetailLine line, double x1, double y1, double x2, double y2)
    {
        XYZ a = line.GeometryCurve.GetEndPoint(0), b = line.GeometryCurve.GetEndPoint(1);
        return Math.Abs(a.X - x1) + Math.Abs(a.Y - y1) + Math.Abs(b.X - x2) + Math.Abs(b.Y - y2) < 1e-4;
    }

    [Fact]
    public void DemoVehicleProfileIsOneGroupAtThePickedPoint()
    {
        var doc = new Document(new Autodesk.Revit.ApplicationServices.Application(), "profile");
        Module1.OnDocumentOpened(null, new DocumentOpenedEventArgs(doc));
        new UIDocument(doc).Selection.PickedPoints.Enqueue(new XYZ(10, 20, 0));

        new CInsertProfile().Execute(true);

        Group group = Assert.Single(doc.Elements.OfType<Group>());
        var members = group.Members.Select(doc.GetElement).ToList();
        // Two bodies and ten tyres of four edges each, three axles; the hitch on each side of the joint.
        Assert.Equal((51, 2), (members.OfType<DetailLine>().Count(), members.OfType<DetailArc>().Count()));
        var lines = members.OfType<DetailLine>().ToList();
        // The bus's front edge 2.7 m ahead of the front axle, which crosses the picked point; the rear body ends at 14.6 m.
        Assert.Contains(lines, l => Joins(l, 10 + 2.7 * Feet, 20 + 1.275 * Feet, 10 + 2.7 * Feet, 20 - 1.275 * Feet));
        Assert.Contains(lines, l => Joins(l, 10, 20 + 1.05 * Feet, 10, 20 - 1.05 * Feet));
        Assert.Contains(lines, l => Joins(l, 10 - 14.6 * Feet, 20 - 1.275 * Feet, 10 - 14.6 * Feet, 20 + 1.275 * Feet));
        // The name centred along the vehicle, a quarter of its width below it.
        TextNote name = Assert.Single(members.OfType<TextNote>());
        Assert.Equal("VEHICLE", name.Text);
        Assert.Equal(10 - 5.95 * Feet, name.Coord.X, 4);
        Assert.Equal(20 - 1.9125 * Feet, name.Coord.Y, 4);
        Assert.Equal(new[] { "Vehicle profile" }, doc.TransactionLog);
    }
}
