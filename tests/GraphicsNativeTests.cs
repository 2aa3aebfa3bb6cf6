using System;
using System.Linq;
using System.Runtime.InteropServices;
using Autodesk.Revit.DB;
using Xunit;

public unsafe class GraphicsNativeTests
{
    private static Document NewDocument() => new Document(new Autodesk.Revit.ApplicationServices.Application(), "graphics");

    private static CGrElement* FromHost(Autodesk.Revit.DB.Element element) => Module1.CreateNativeElement(null, element);

    [Fact]
    public void HostDetailLineBecomesALineBoundedByItsEnds()
    {
        var line = NewDocument().Add(new DetailLine { GeometryCurve = Line.CreateBound(new XYZ(4, 1, 0), new XYZ(-2, 3, 0)) });
        var rect = (CGrRect*)Module1.@new(56);

        Module1.GetLineBounds((CGrLine*)FromHost(line), rect);

        Assert.Equal(new[] { -2.0, 1, 4, 3 }, new[] { *(double*)((byte*)rect + 8), *(double*)((byte*)rect + 16), *(double*)((byte*)rect + 32), *(double*)((byte*)rect + 40) });
    }

    [Fact]
    public void HostUnitsAreFeet()
    {
        Assert.Equal(3.2808398950131235, Module1.ConvertUnitValue(Module1.CreateRevitUnits(null), CGrUnits.eUnitType.Meters, 1.0), 12);
    }

    [Fact]
    public void LineIsDrawnIntoTheDocumentOnceAsADetailLine()
    {
        var doc = NewDocument();
        var source = doc.Add(new DetailLine { GeometryCurve = Line.CreateBound(new XYZ(0, 0, 0), new XYZ(5, 0, 0)) });
        byte* dc = (byte*)Module1.@new(60);
        *(int*)(dc + 24) = (int)GCHandle.ToIntPtr(GCHandle.Alloc(doc));
        *(int*)(dc + 56) = (int)FromHost(source);

        var drawn = Module1.GetLineElement((CGrRevitLineDc*)dc);

        Assert.Same(drawn, Module1.GetLineElement((CGrRevitLineDc*)dc));
        Assert.Equal(2, doc.Elements.Count());
        Assert.Equal("(5, 0, 0)", ((DetailLine)drawn).GeometryCurve.GetEndPoint(1).ToString());
    }

    [Fact]
    public void HalfCircleArcHasBulgeOneAndItsSegmentsReachTheTop()
    {
        var arc = NewDocument().Add(new DetailArc { GeometryCurve = Arc.Create(new XYZ(0, 0, 0), 2, 0, Math.PI) });
        var grArc = (ArcElement*)FromHost(arc);
        var rect = (CGrRect*)Module1.@new(56);

        Module1.GetArcBoundingBox(Module1.ToLineArc(grArc, null), rect);

        Assert.Equal(1, Module1.GetArcBulge(grArc), 12);
        Assert.Equal(-2, *(double*)((byte*)rect + 8), 12);
        Assert.Equal(2, *(double*)((byte*)rect + 40), 12);
    }

    [Fact]
    public void TextHeightCountsItsCharacters()
    {
        var text = (CGrText*)FromHost(NewDocument().Add(new TextNote { Coord = new XYZ(1, 1, 0), Text = "BUS" }));

        Module1.SetTextHeight(text, 0.5);

        Assert.Equal(1.5, Module1.GetTextHeight(text));
    }

    [Fact]
    public void StyledWriterEndsTheLineThenIndents()
    {
        byte* writer = (byte*)Module1.@new(88);
        var document = (std.StdString*)(writer + 20);
        var indent = (std.StdString*)(writer + 48);
        *(int*)(writer + 40) = *(int*)(writer + 68) = 7;
        Module1.AppendString(document, 1, 'x');
        *(int*)(writer + 64) = 12;
        *(int*)(writer + 80) = 9;

        Module1.WriteIndentation((GrJson.StyledWriter*)writer);
        Module1.WriteTrailingNewline((GrJson.StyledWriter*)writer);

        Assert.Equal("x\n\0\0\0", new string(Module1.pgp(document), 0, *(int*)(writer + 36)));
    }

    [Fact]
    public void LineStyleIsANewSubcategoryOfLinesInItsColour()
    {
        byte* style = (byte*)Module1.@new(20);
        var lines = new Category("Lines", null);
        Module1.SetCategoriesHandleTarget(Module1.AllocCategoriesHandle((CategoriesHandle*)style), new Categories());
        Module1.SetCategoryHandleTarget(Module1.AllocCategoryHandle((CategoryHandle*)(style + 4)), lines);
        Module1.AllocCategoryHandle((CategoryHandle*)(style + 12));
        Module1.AllocateHandleSlot((HandleSlot*)(style + 16));
        var name = (std.StdString*)Module1.@new(24);
        *(int*)((byte*)name + 20) = 7;
        Module1.AppendString(name, 4, 'P');

        var graphicsStyle = Module1.CreateLineStyleGraphicsStyle((CGrRevitLineStyle*)style, name, 0x0000FF);

        Assert.Same(lines.SubCategories["PPPP"], graphicsStyle.GraphicsStyleCategory);
        Assert.Equal(new byte[] { 255, 0, 0 }, new[] { graphicsStyle.GraphicsStyleCategory.LineColor.Red, graphicsStyle.GraphicsStyleCategory.LineColor.Green, graphicsStyle.GraphicsStyleCategory.LineColor.Blue });
    }
}
