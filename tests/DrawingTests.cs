using System;
using System.Collections.Generic;
using System.Linq;
using AtRevitGuiWrapper;
using Xunit;
using ElementType = CGrElement.ElementType;

// The drawings of the current vehicle (the demo vehicle: an 11.2 m bus towing a 7.9 m articulated rear body) as the
// dialogs' canvases would get them; lengths in meters.
public unsafe class DrawingTests
{
    private static double[] Rounded(CanvasShape shape) => shape.Points.Select(v => Math.Round(v, 3)).ToArray();

    private static List<CanvasShape> Shapes(CGrElementBlock* block)
    {
        List<CanvasShape> shapes = Module1.BlockShapes(block);
        Module1.ReleaseGrElement((CGrElement*)block);
        return shapes;
    }

    [Fact]
    public void DemoVehicleIsDrawnFromItsUnitsDetails()
    {
        Ts.Vehicle.CAsm* vehicle = Module1.LoadCurrentVehicle();
        List<CanvasShape> straight = Shapes(Module1.GenerateVehicleBlock(vehicle, false));
        List<CanvasShape> articulated = Shapes(Module1.GenerateVehicleBlock(vehicle, true));
        Module1.ReleaseVehicle(vehicle);

        // The bus: body, hitch, front axle with a tyre at each end, rear axle with two tyres at each end.
        Assert.Equal(new[] { 2.7, 1.275, 2.7, -1.275, -8.5, -1.275, -8.5, 1.275 }, Rounded(straight[0]));
        Assert.Equal((ElementType.grCircle, -7.3), (straight[1].Type, Math.Round(straight[1].Points[0], 3)));
        Assert.Equal(new[] { 0, 1.05, 0, -1.05 }, Rounded(straight[2]));
        Assert.Equal(new[] { 0.5, 1.2, 0.5, 0.9, -0.5, 0.9, -0.5, 1.2 }, Rounded(straight[3]));
        Assert.Equal(new[] { -5.9, 0.925, -5.9, -0.925 }, Rounded(straight[5]));
        Assert.Equal(new[] { 0.75, 1.1, -0.75, -1.1 }, straight.Skip(6).Take(4).Select(tyre => Math.Round(tyre.Points[1] - 0.15, 3)));
        // The rear body hangs on the hitch, 0.6 of it ahead; turned by its 45 degrees when articulated.
        Assert.Equal(new[] { -6.7, 1.275, -6.7, -1.275, -14.6, -1.275, -14.6, 1.275 }, Rounded(straight[10]));
        Assert.Equal(new[] { -7.777, 1.326 }, Rounded(articulated[10]).Take(2));
        Assert.Equal(straight.Take(10).Select(Rounded), articulated.Take(10).Select(Rounded));
    }

    [Fact]
    public void PlanViewShowsTheUnitUnderTheCursorAndTheSelectedOne()
    {
        Ts.Vehicle.CAsm* vehicle = Module1.LoadCurrentVehicle();
        CGrElementBlock* block = Module1.GenerateVehicleBlock(vehicle, false);
        Module1.FitBlock(block, 760, 110);
        double[] box = Module1.ShapeBounds(Module1.BlockShapes(block));
        // Centred, the 2.55 m wide vehicle fills 90 % of the canvas height; front to the right.
        Assert.Equal(new[] { 760.0, 110.0, 99.0 }, new[] { box[0] + box[2], box[1] + box[3], box[3] - box[1] }.Select(v => Math.Round(v, 3)));
        Assert.Equal(new[] { 0, 1, -1 }, new[] { 700.0, 60.0, -1.0 }.Select(x => Module1.FindUnitAt(block, x)));
        Module1.ColorUnits(block, 1, 0);
        Assert.Equal(new[] { Module1.SelectedColor, Module1.HoveredColor },
            Module1.BlockShapes(block).Where(s => s.Type == ElementType.grPolyline).Select(s => s.Color).Distinct());
        Module1.ReleaseGrElement((CGrElement*)block);
        Module1.ReleaseVehicle(vehicle);
    }

    [Fact]
    public void PropertyPickedInTheGridIsTheDimensionHighlighted()
    {
        Ts.Vehicle.CAsm* vehicle = Module1.LoadCurrentVehicle();
        using (var view = new CAtRevitGuiViewRef())
        using (var context = new CDrawContextRef())
        {
            view.GetDrawContext("", "BodyWheelBase", true, context);
            List<CanvasShape> wheelBase = Shapes(Module1.GenerateUnitBlock(vehicle, 0, 1, true, context.NativeContext));
            CanvasShape label = wheelBase.Last();
            Assert.Equal(("5900", Module1.HighlightColor), (label.Text, label.Color));
            // The dimension line, from the rear axle to the front axle, left of the body.
            double[] line = Rounded(wheelBase[wheelBase.Count - 2]);
            Assert.Equal((-5.9, 0.0, line[1]), (line[0], line[2], line[3]));
            Assert.True(line[1] > 1.275);

            view.GetDrawContext("BodyWheelBase", "RearTireSpacing", true, context);
            Assert.Equal("0.35", Shapes(Module1.GenerateUnitBlock(vehicle, 1, 3, true, context.NativeContext)).Last().Text);
            view.GetDrawContext("RearTireSpacing", "LockToLockTime", true, context);
            Assert.DoesNotContain(Shapes(Module1.GenerateUnitBlock(vehicle, 1, 3, true, context.NativeContext)), s => s.Type == ElementType.Text);
            Assert.Empty(Shapes(Module1.GenerateUnitBlock(vehicle, -1, 3, true, context.NativeContext)));
        }
        Module1.ReleaseVehicle(vehicle);
    }

    [Fact]
    public void ProfileIsLabelledWithTheVehiclesLengthAndWidth()
    {
        Ts.Vehicle.CAsm* vehicle = Module1.LoadCurrentVehicle();
        List<CanvasShape> profile = Shapes(Module1.GenerateProfileBlock(vehicle));
        Module1.ReleaseVehicle(vehicle);
        // In the active document's unit (meters with none).
        int unit = *(int*)*(int*)CAtRevitApp.getInstance()->drawContext();
        Assert.Equal(new[] { Module1.LengthLabel(17.3, unit), Module1.LengthLabel(2.55, unit) }, profile.Where(s => s.Type == ElementType.Text).Select(s => s.Text));
    }
}
