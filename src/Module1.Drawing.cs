// The vehicle drawings of the dialogs: the vehicle drawing objects (Ts.Vehicle.Draw, set up by their Init* and
// Reset* routines) draw a vehicle of the library into blocks of graphics elements (layouts in Module1.Graphics.cs),
// which the profile preview, the plan view and the unit plan view fit to their canvases and hand on as shapes
// (DrawCanvas).
using System;
using System.Collections.Generic;
using AtRevitGuiWrapper;
using Ts.Engine;
using Ts.Vehicle;
using Ts.Vehicle.Draw;
using ElementType = CGrElement.ElementType;

/// <summary>A dialog's draw context: after the unit (0) and the view handle (4, none), the dimension it highlights.</summary>
public unsafe partial struct CAtRevitDrawContext
{
    /// <summary>An index of CAtRevitGuiHelperRef.GetPropertyItemIndex, -1 for none.</summary>
    internal const int HighlightedDimension = 8, DialogDataSize = 12;

    /// <summary>A context of its own for a dialog's drawing: the active document's unit, no view, no dimension highlighted.</summary>
    internal static CAtRevitDrawContext* CreateDialogContext()
    {
        CAtRevitDrawContext* context = (CAtRevitDrawContext*)Module1.@new(4);
        byte* data = (byte*)Module1.@new(DialogDataSize);
        *(int*)data = *(int*)*(int*)CAtRevitApp.getInstance()->drawContext();
        *(int*)(data + HighlightedDimension) = -1;
        *(int*)context = (int)data;
        return context;
    }

    internal static void ReleaseDialogContext(CAtRevitDrawContext* context)
    {
        Module1.delete(*(int*)context);
        Module1.delete(context);
    }
}

/// <summary>A shape of a drawing as a canvas shows it.</summary>
internal struct CanvasShape
{
    /// <summary>grLine, grPolyline (a closed outline), grCircle or Text.</summary>
    public ElementType Type;
    /// <summary>Canvas x, y pairs: the line's ends, the outline's corners, the circle's centre, the label's centre.</summary>
    public double[] Points;
    /// <summary>The circle's radius, the label's height (canvas units).</summary>
    public double Size;
    /// <summary>Red in the low byte.</summary>
    public uint Color;
    public string Text;
}

internal static unsafe partial class Module1
{
    // Colours, red in the low byte: the drawing, the unit under the cursor, the selected unit, the highlighted dimension.
    internal const uint DrawColor = 0x000000, HoveredColor = 0xFF0000, SelectedColor = 0x0000FF, HighlightColor = 0x0000FF;

    /// <summary>A label's height on the canvas.</summary>
    private const double LabelHeight = 12;

    /// <summary>The share of the canvas that a fitted drawing fills.</summary>
    private const double FitShare = 0.9;

    // The vehicle drawing objects, laid out as their Init* and Reset* routines set them: the block that receives the
    // object's elements at 8 (the owner), the valid flag at 12, then
    //   body and front and rear connector (24 bytes): the unit's position at 16, its details at 20;
    //   axle group and axle (72): the group (0 front, 1 rear) at 16, the centre at 24, the unit's heading at 48,
    //     the steering angle at 56, the details at 64;
    //   tyre (64): the group at 16, the centre at 24, the wheel's heading at 48, the details at 56;
    //   vehicle (76): the vehicle (a CAssembly whose units hold their positions) at 72.
    // A unit's position holds its front pivot at 0, its rear pivot (the rear axle group's centre) at 24 and its heading
    // (radians) at 48; the rear axle group's details follow the front one's 8 bytes on for counts, 56 for lengths.
    private const int Body2dSize = 24, Axle2dSize = 72, Tire2dSize = 64, Vehicle2dSize = 76;

    private static double Detail(void* details, int offset) => *(double*)((byte*)details + offset);

    /// <summary>The points at (ahead, to the left) pairs from the origin point facing the heading.</summary>
    private static double[] Place(double* origin, double heading, params double[] local)
    {
        double cos = Math.Cos(heading), sin = Math.Sin(heading);
        double[] world = new double[local.Length];
        for (int i = 0; i < local.Length; i += 2)
        {
            world[i] = origin[0] + local[i] * cos - local[i + 1] * sin;
            world[i + 1] = origin[1] + local[i] * sin + local[i + 1] * cos;
        }
        return world;
    }

    private static void SetPlacedPoint(CTsPoint* point, double* origin, double heading, double ahead, double left)
    {
        double[] world = Place(origin, heading, ahead, left);
        SetVectorComponents((CTsVector*)point, world[0], world[1], 0);
    }

    private static Ts.Engine.CAssemblyUnit* GetUnit(Ts.Engine.CAssembly* vehicle, int index)
    {
        return (Ts.Engine.CAssemblyUnit*)*(int*)(*(int*)((byte*)vehicle + 12) + index * 4);
    }

    // Graphics elements.

    private static CGrElement* NewGrElement(uint size, ElementType type, uint color)
    {
        CGrElement* e = (CGrElement*)@new(size);
        InitGrElement(e, type);
        *(uint*)((byte*)e + 12) = color;
        return e;
    }

    internal static CGrElementBlock* NewGrBlock()
    {
        byte* block = (byte*)NewGrElement(216, ElementType.Block, DrawColor);
        SetVectorComponents((CTsVector*)(block + 152), 1, 1, 1);
        AtlStringData.Construct((CStringW*)(block + 212));
        return (CGrElementBlock*)block;
    }

    private static void AddGrMember(CGrElementBlock* block, CGrElement* e)
    {
        int* members = (int*)((byte*)block + 176);
        ReservePointerVector((std.PointerVector*)members, 1u);
        *(int*)members[1] = (int)e;
        members[1] += 4;
    }

    private static CGrElement* NewGrLine(double[] ends, int at, uint color)
    {
        byte* line = (byte*)NewGrElement(176, ElementType.grLine, color);
        SetVectorComponents((CTsVector*)(line + 128), ends[at], ends[at + 1], 0);
        SetVectorComponents((CTsVector*)(line + 152), ends[at + 2], ends[at + 3], 0);
        return (CGrElement*)line;
    }

    private static void AddGrLine(CGrElementBlock* block, double[] ends, uint color)
    {
        AddGrMember(block, NewGrLine(ends, 0, color));
    }

    /// <summary>A closed outline through the corners (x, y pairs), a polyline of lines.</summary>
    private static void AddGrOutline(CGrElementBlock* block, double[] corners, uint color)
    {
        byte* outline = (byte*)NewGrElement(144, ElementType.grPolyline, color);
        int count = corners.Length / 2;
        int* curves = NewGrPointerVector(outline + 124, count);
        for (int i = 0; i < count; i++)
        {
            int next = (i + 1) % count * 2;
            double[] ends = { corners[2 * i], corners[2 * i + 1], corners[next], corners[next + 1] };
            curves[i] = (int)NewGrLine(ends, 0, color) + 120;
        }
        *(int*)(outline + 128) = (int)(curves + count);
        outline[136] = 1;
        AddGrMember(block, (CGrElement*)outline);
    }

    private static void AddGrCircle(CGrElementBlock* block, double x, double y, double radius, uint color)
    {
        byte* circle = (byte*)NewGrElement(176, ElementType.grCircle, color);
        SetVectorComponents((CTsVector*)(circle + 120), x, y, 0);
        SetVectorComponents((CTsVector*)(circle + 144), 0, 0, 1);
        *(double*)(circle + 168) = radius;
        AddGrMember(block, (CGrElement*)circle);
    }

    /// <summary>A label centred on the point; its height is in canvas units, whatever the drawing's scale.</summary>
    private static void AddGrLabel(CGrElementBlock* block, double[] at, string label, uint color)
    {
        byte* text = (byte*)NewGrElement(168, ElementType.Text, color);
        SetVectorComponents((CTsVector*)(text + 120), at[0], at[1], 0);
        *(double*)(text + 144) = LabelHeight;
        AtlStringData.Construct((CStringW*)(text + 160));
        fixed (char* chars = label) AssignCString((CStringW*)(text + 160), chars);
        AddGrMember(block, (CGrElement*)text);
    }

    /// <summary>Frees an element made here and all it holds.</summary>
    internal static void ReleaseGrElement(CGrElement* e)
    {
        byte* p = (byte*)e;
        switch ((ElementType)(*(int*)p))
        {
            case ElementType.grPolyline: ReleaseGrMembers(p + 124, -120); break;
            case ElementType.Block: ReleaseGrMembers(p + 176, 0); AtlStringData.Release((char*)*(int*)(p + 212)); break;
            case ElementType.Text: AtlStringData.Release((char*)*(int*)(p + 160)); break;
        }
        AtlStringData.Release((char*)*(int*)(p + 88));
        delete(e);
    }

    private static void ReleaseGrMembers(byte* vector, int adjust)
    {
        for (int item = *(int*)vector; item != *(int*)(vector + 4); item += 4)
        {
            ReleaseGrElement((CGrElement*)(*(int*)item + adjust));
        }
        ReleasePointerVector((std.PointerVector*)vector);
    }

    // Blocks on a canvas.

    /// <summary>The block's elements as shapes on the canvas that the block's position and scale map it to.</summary>
    internal static List<CanvasShape> BlockShapes(CGrElementBlock* block)
    {
        List<CanvasShape> shapes = new List<CanvasShape>();
        AddBlockShapes(shapes, (byte*)block, 0, 0, 1, 1);
        return shapes;
    }

    /// <summary>Adds the shapes of a block placed by its parent at (x, y) scaled by (sx, sy); blocks made here are not rotated.</summary>
    private static void AddBlockShapes(List<CanvasShape> shapes, byte* block, double x, double y, double sx, double sy)
    {
        x += sx * *(double*)(block + 120);
        y += sy * *(double*)(block + 128);
        sx *= *(double*)(block + 152);
        sy *= *(double*)(block + 160);
        for (int item = *(int*)(block + 176); item != *(int*)(block + 180); item += 4)
        {
            byte* p = (byte*)*(int*)item;
            CanvasShape shape = new CanvasShape { Type = (ElementType)(*(int*)p), Color = *(uint*)(p + 12) };
            List<double> points = new List<double>();
            switch (shape.Type)
            {
                case ElementType.Block:
                    AddBlockShapes(shapes, p, x, y, sx, sy);
                    continue;
                case ElementType.grLine:
                    points.AddRange(new[] { *(double*)(p + 128), *(double*)(p + 136), *(double*)(p + 152), *(double*)(p + 160) });
                    break;
                case ElementType.grPolyline:
                    // Each line of the outline from its start.
                    for (int curve = *(int*)(p + 124); curve != *(int*)(p + 128); curve += 4)
                    {
                        points.Add(*(double*)(*(int*)curve + 8));
                        points.Add(*(double*)(*(int*)curve + 16));
                    }
                    break;
                case ElementType.grCircle:
                    points.AddRange(new[] { *(double*)(p + 120), *(double*)(p + 128) });
                    shape.Size = Math.Abs(sx) * *(double*)(p + 168);
                    break;
                case ElementType.Text:
                    points.AddRange(new[] { *(double*)(p + 120), *(double*)(p + 128) });
                    shape.Size = *(double*)(p + 144);
                    shape.Text = new string((char*)*(int*)(p + 160));
                    break;
            }
            shape.Points = points.ToArray();
            for (int i = 0; i < shape.Points.Length; i += 2)
            {
                shape.Points[i] = x + sx * shape.Points[i];
                shape.Points[i + 1] = y + sy * shape.Points[i + 1];
            }
            shapes.Add(shape);
        }
    }

    /// <summary>The least and greatest x and y that the shapes cover (circles whole); an empty box for no shapes.</summary>
    internal static double[] ShapeBounds(List<CanvasShape> shapes)
    {
        double[] box = { double.MaxValue, double.MaxValue, -double.MaxValue, -double.MaxValue };
        foreach (CanvasShape shape in shapes)
        {
            for (int i = 0; i < shape.Points.Length; i += 2)
            {
                double reach = shape.Type == ElementType.grCircle ? shape.Size : 0;
                box[0] = Math.Min(box[0], shape.Points[i] - reach);
                box[1] = Math.Min(box[1], shape.Points[i + 1] - reach);
                box[2] = Math.Max(box[2], shape.Points[i] + reach);
                box[3] = Math.Max(box[3], shape.Points[i + 1] + reach);
            }
        }
        return box;
    }

    /// <summary>
    /// Places and scales the block so that its drawing fills the share FitShare of a canvas of the size, centred, with
    /// y upwards as a plan is read; an empty block stays as it is.
    /// </summary>
    internal static void FitBlock(CGrElementBlock* block, double width, double height)
    {
        byte* p = (byte*)block;
        SetVectorComponents((CTsVector*)(p + 120), 0, 0, 0);
        SetVectorComponents((CTsVector*)(p + 152), 1, 1, 1);
        double[] box = ShapeBounds(BlockShapes(block));
        if (box[0] > box[2])
        {
            return;
        }
        double scale = FitShare * Math.Min(width / (box[2] - box[0]), height / (box[3] - box[1]));
        SetVectorComponents((CTsVector*)(p + 120), width / 2 - scale * (box[0] + box[2]) / 2, height / 2 + scale * (box[1] + box[3]) / 2, 0);
        SetVectorComponents((CTsVector*)(p + 152), scale, -scale, 1);
    }

    // The vehicle drawing objects.

    internal static void DrawBody2d(CVehicleBody2d* body)
    {
        byte* p = (byte*)body;
        if (p[12] == 0)
        {
            return;
        }
        byte* position = (byte*)*(int*)(p + 16);
        byte* details = (byte*)*(int*)(p + 20);
        double front = Detail(details, UnitBodyFrontToPivot);
        double back = front - Detail(details, UnitBodyLength);
        double tail = back + Detail(details, UnitBodyTailLength);
        double side = Detail(details, UnitBodyWidth) / 2, tailSide = Detail(details, UnitBodyTailWidth) / 2;
        // A tail narrower than the body steps in where the tail begins.
        double[] corners = side == tailSide
            ? new[] { front, side, front, -side, back, -side, back, side }
            : new[] { front, side, front, -side, tail, -side, tail, -tailSide, back, -tailSide, back, tailSide, tail, tailSide, tail, side };
        AddGrOutline((CGrElementBlock*)*(int*)(p + 8), Place((double*)position, *(double*)(position + 48), corners), DrawColor);
    }

    /// <summary>The group's axles, evenly spaced about its centre.</summary>
    internal static void DrawAxleGroup2d(CVehicleAxleGroup2d* axleGroup)
    {
        byte* p = (byte*)axleGroup;
        if (p[12] == 0)
        {
            return;
        }
        int group = *(int*)(p + 16);
        byte* details = (byte*)*(int*)(p + 64);
        int axles = *(int*)(details + UnitFrontAxleNumber + 8 * group);
        double spacing = Detail(details, UnitFrontAxleSpacing + 56 * group);
        CVehicleAxle2d* axle = (CVehicleAxle2d*)@new(Axle2dSize);
        CTsPoint* centre = (CTsPoint*)@new(24);
        *(int*)((byte*)axle + 8) = *(int*)(p + 8);
        for (int i = 0; i < axles; i++)
        {
            SetPlacedPoint(centre, (double*)(p + 24), *(double*)(p + 48), ((axles - 1) / 2.0 - i) * spacing, 0);
            InitAxle2d(axle, centre, *(double*)(p + 48), *(double*)(p + 56), group, (CAsmUnitDrawDetails*)details);
            DrawAxle2d(axle);
            ResetAxle2d(axle);
        }
        delete(centre);
        delete(axle);
    }

    /// <summary>The axle across the track, and at each end its tyres, evenly spaced about it and turned by the steering.</summary>
    internal static void DrawAxle2d(CVehicleAxle2d* axle)
    {
        byte* p = (byte*)axle;
        if (p[12] == 0)
        {
            return;
        }
        int group = *(int*)(p + 16);
        byte* details = (byte*)*(int*)(p + 64);
        int tires = *(int*)(details + UnitFrontTireNumber + 8 * group) / 2;
        double track = Detail(details, UnitFrontAxleTrackWidth + 56 * group) / 2;
        double spacing = Detail(details, UnitFrontTireSpacing + 56 * group);
        double heading = *(double*)(p + 48);
        AddGrLine((CGrElementBlock*)*(int*)(p + 8), Place((double*)(p + 24), heading, 0, track, 0, -track), DrawColor);
        CVehicleTire2d* tire = (CVehicleTire2d*)@new(Tire2dSize);
        CTsPoint* centre = (CTsPoint*)@new(24);
        *(int*)((byte*)tire + 8) = *(int*)(p + 8);
        for (int end = 1; end >= -1; end -= 2)
        {
            for (int i = 0; i < tires; i++)
            {
                SetPlacedPoint(centre, (double*)(p + 24), heading, 0, end * (track + (i - (tires - 1) / 2.0) * spacing));
                InitTire2d(tire, centre, heading + *(double*)(p + 56), group, (CAsmUnitDrawDetails*)details);
                DrawTire2d(tire);
                ResetTire2d(tire);
            }
        }
        delete(centre);
        delete(tire);
    }

    /// <summary>The tyre's outline: its diameter along the wheel, its width across.</summary>
    internal static void DrawTire2d(CVehicleTire2d* tire)
    {
        byte* p = (byte*)tire;
        if (p[12] == 0)
        {
            return;
        }
        int group = *(int*)(p + 16);
        byte* details = (byte*)*(int*)(p + 56);
        double radius = Detail(details, UnitFrontTireDiameter + 56 * group) / 2;
        double side = Detail(details, UnitFrontTireWidth + 56 * group) / 2;
        AddGrOutline((CGrElementBlock*)*(int*)(p + 8), Place((double*)(p + 24), *(double*)(p + 48), radius, side, radius, -side, -radius, -side, -radius, side), DrawColor);
    }

    private static double ConnectorRadius(byte* details) => Detail(details, UnitBodyWidth) * 0.06;

    /// <summary>The hitch at the unit's front pivot, and a towbar reaching back from it.</summary>
    internal static void DrawFrontConnector2d(CVehicleFrontConnector2d* connector)
    {
        byte* p = (byte*)connector;
        if (p[12] == 0)
        {
            return;
        }
        CGrElementBlock* block = (CGrElementBlock*)*(int*)(p + 8);
        double* position = (double*)*(int*)(p + 16);
        byte* details = (byte*)*(int*)(p + 20);
        AddGrCircle(block, position[0], position[1], ConnectorRadius(details), DrawColor);
        double towbar = Detail(details, UnitTowbarLength);
        if (towbar > 0)
        {
            AddGrLine(block, Place(position, position[6], 0, 0, -towbar, 0), DrawColor);
        }
    }

    /// <summary>The hitch that the next unit hangs on, behind the front pivot.</summary>
    internal static void DrawRearConnector2d(CVehicleRearConnector2d* connector)
    {
        byte* p = (byte*)connector;
        if (p[12] == 0)
        {
            return;
        }
        double* position = (double*)*(int*)(p + 16);
        byte* details = (byte*)*(int*)(p + 20);
        double[] hitch = Place(position, position[6], -Detail(details, UnitBodyRearConnectorToPivot), 0);
        AddGrCircle((CGrElementBlock*)*(int*)(p + 8), hitch[0], hitch[1], ConnectorRadius(details), DrawColor);
    }

    /// <summary>A unit at its last position in a block of its own: body, connectors to the units before and after, axle groups.</summary>
    private static CGrElementBlock* DrawUnit2d(Ts.Engine.CAssembly* vehicle, int index)
    {
        CGrElementBlock* block = NewGrBlock();
        Ts.Engine.CAssemblyUnit* unit = GetUnit(vehicle, index);
        Ts.Engine.CAssemblyUnitPosition* position = GetTailPosition(unit);
        CAsmUnitDrawDetails* details = (CAsmUnitDrawDetails*)GetUnitDetails(unit);
        // The body and the connectors share a layout.
        byte* part = (byte*)@new(Body2dSize);
        *(int*)(part + 8) = (int)block;
        InitBody2d((CVehicleBody2d*)part, details, position);
        DrawBody2d((CVehicleBody2d*)part);
        ResetBody2d((CVehicleBody2d*)part);
        if (index > 0)
        {
            InitFrontConnector2d((CVehicleFrontConnector2d*)part, details, position);
            DrawFrontConnector2d((CVehicleFrontConnector2d*)part);
            ResetFrontConnector2d((CVehicleFrontConnector2d*)part);
        }
        if (index < GetUnitCount(vehicle) - 1)
        {
            InitRearConnector2d((CVehicleRearConnector2d*)part, details, position);
            DrawRearConnector2d((CVehicleRearConnector2d*)part);
            ResetRearConnector2d((CVehicleRearConnector2d*)part);
        }
        delete(part);
        CVehicleAxleGroup2d* axleGroup = (CVehicleAxleGroup2d*)@new(Axle2dSize);
        CTsPoint* centre = (CTsPoint*)@new(24);
        *(int*)((byte*)axleGroup + 8) = (int)block;
        double heading = *(double*)((byte*)position + 48);
        for (int group = 0; group < 2; group++)
        {
            if (*(int*)((byte*)details + UnitFrontAxleNumber + 8 * group) > 0)
            {
                SetPlacedPoint(centre, (double*)position, heading, -Detail(details, UnitFrontAxleCenterToPivot + 56 * group), 0);
                InitAxleGroup2d(axleGroup, centre, heading, 0, group, details);
                DrawAxleGroup2d(axleGroup);
                ResetAxleGroup2d(axleGroup);
            }
        }
        delete(centre);
        delete(axleGroup);
        return block;
    }

    internal static bool InitVehicle2d(CVehicle2d* vehicle2d, CGrElementBlock* block, Ts.Engine.CAssembly* vehicle)
    {
        byte* p = (byte*)vehicle2d;
        *(int*)(p + 8) = (int)block;
        *(int*)(p + 72) = (int)vehicle;
        p[12] = (byte)(block != null && vehicle != null ? 1 : 0);
        return p[12] != 0;
    }

    /// <summary>Each unit of the vehicle in a block of its own, in the vehicle's order.</summary>
    internal static void DrawVehicle2d(CVehicle2d* vehicle2d)
    {
        byte* p = (byte*)vehicle2d;
        if (p[12] == 0)
        {
            return;
        }
        Ts.Engine.CAssembly* vehicle = (Ts.Engine.CAssembly*)*(int*)(p + 72);
        for (int i = 0; i < GetUnitCount(vehicle); i++)
        {
            AddGrMember((CGrElementBlock*)*(int*)(p + 8), (CGrElement*)DrawUnit2d(vehicle, i));
        }
    }

    // The vehicle.

    /// <summary>The current vehicle (the settings' vehicle and library) from the vehicle library; one the library lacks has no units.</summary>
    internal static CAsm* LoadCurrentVehicle()
    {
        CAtRevitSettings* settings = GetApplication()->settings();
        std.StdString* vehicle = NewStdString(settings->getText(CAtRevitSettings.Vehicle));
        std.StdString* library = NewStdString(settings->getText(CAtRevitSettings.Library));
        CAtRevitGuiModel* model = CreateGuiModel();
        Ts.Engine.CAssembly* assembly = (Ts.Engine.CAssembly*)@new(48);
        ReadLibraryVehicle(model, vehicle, library, assembly);
        DeleteStdString((std.StdString*)*(int*)model);
        DeleteStdString((std.StdString*)*((int*)model + 1));
        delete(model);
        DeleteStdString(vehicle);
        DeleteStdString(library);
        return (CAsm*)assembly;
    }

    internal static void ReleaseVehicle(CAsm* vehicle)
    {
        Ts.Engine.CAssembly* assembly = (Ts.Engine.CAssembly*)vehicle;
        for (int i = 0; i < GetUnitCount(assembly); i++)
        {
            ClearPositions((AssemblyPositionVector*)((byte*)GetUnit(assembly, i) + 12));
        }
        ReleaseAssemblyUnits(assembly);
        if (GetDetails(assembly) != null)
        {
            ReleaseAsmDetails((CAsmDetails*)GetDetails(assembly));
        }
        delete(assembly);
    }

    /// <summary>
    /// Places the units one behind the other, the first one's front pivot at the origin heading along x: each unit
    /// hangs on the rear connector of the one before, turned further by its maximum articulation angle when the
    /// vehicle is articulated. Each unit holds that one position.
    /// </summary>
    internal static void PlaceVehicle(CAsm* vehicle, bool articulate)
    {
        Ts.Engine.CAssembly* assembly = (Ts.Engine.CAssembly*)vehicle;
        double* position = (double*)@new(56);
        for (int i = 0; i < GetUnitCount(assembly); i++)
        {
            Ts.Engine.CAssemblyUnit* unit = GetUnit(assembly, i);
            byte* details = (byte*)GetUnitDetails(unit);
            if (i > 0)
            {
                double[] hitch = Place(position, position[6], -Detail((byte*)GetUnitDetails(GetUnit(assembly, i - 1)), UnitBodyRearConnectorToPivot), 0);
                position[0] = hitch[0];
                position[1] = hitch[1];
                position[6] += articulate ? Detail(details, UnitMaxArticulationAngle) * Math.PI / 180 : 0;
            }
            double[] rear = Place(position, position[6], -Detail(details, UnitRearAxleCenterToPivot), 0);
            position[3] = rear[0];
            position[4] = rear[1];
            ClearPositions((AssemblyPositionVector*)((byte*)unit + 12));
            AddPosition(unit, (Ts.Engine.CAssemblyUnitPosition*)position);
        }
        delete(position);
    }

    /// <summary>The whole vehicle, straight or articulated: a block holding one block per unit.</summary>
    internal static CGrElementBlock* GenerateVehicleBlock(CAsm* vehicle, bool articulate)
    {
        PlaceVehicle(vehicle, articulate);
        CGrElementBlock* block = NewGrBlock();
        CVehicle2d* vehicle2d = (CVehicle2d*)@new(Vehicle2dSize);
        InitVehicle2d(vehicle2d, block, (Ts.Engine.CAssembly*)vehicle);
        DrawVehicle2d(vehicle2d);
        ResetVehicle2d(vehicle2d);
        DestroyAssembly2d((Ts.Draw.CAssembly2d*)vehicle2d);
        delete(vehicle2d);
        return block;
    }

    /// <summary>The first unit of a fitted vehicle block whose drawing spans the canvas x; -1 for none.</summary>
    internal static int FindUnitAt(CGrElementBlock* vehicleBlock, double x)
    {
        byte* p = (byte*)vehicleBlock;
        int units = (*(int*)(p + 180) - *(int*)(p + 176)) / 4;
        for (int i = 0; i < units; i++)
        {
            List<CanvasShape> shapes = new List<CanvasShape>();
            AddBlockShapes(shapes, (byte*)*(int*)(*(int*)(p + 176) + 4 * i), *(double*)(p + 120), *(double*)(p + 128), *(double*)(p + 152), *(double*)(p + 160));
            double[] box = ShapeBounds(shapes);
            if (box[0] <= x && x <= box[2])
            {
                return i;
            }
        }
        return -1;
    }

    /// <summary>Colours the units of a vehicle block: the selected one, the hovered one, the others as drawn.</summary>
    internal static void ColorUnits(CGrElementBlock* vehicleBlock, int hovered, int selected)
    {
        byte* p = (byte*)vehicleBlock;
        int units = (*(int*)(p + 180) - *(int*)(p + 176)) / 4;
        for (int i = 0; i < units; i++)
        {
            uint color = i == selected ? SelectedColor : i == hovered ? HoveredColor : DrawColor;
            byte* unit = (byte*)*(int*)(*(int*)(p + 176) + 4 * i);
            for (int item = *(int*)(unit + 176); item != *(int*)(unit + 180); item += 4)
            {
                *(uint*)(*(int*)item + 12) = color;
            }
        }
    }

    // Dimensions.

    /// <summary>Where each dimension that CAtRevitGuiHelperRef.GetPropertyItemIndex lists is kept in a unit's details.</summary>
    private static readonly int[] s_dimensions =
    {
        UnitBodyFrontToPivot, UnitBodyWidth, UnitBodyLength, UnitBodyWheelBase, UnitBodyRearConnectorToPivot, UnitTowbarLength,
        UnitFrontTireSpacing, UnitFrontTireDiameter, UnitFrontTireWidth, UnitFrontAxleTrackWidth, UnitFrontAxleSpacing,
        UnitRearTireSpacing, UnitRearTireDiameter, UnitRearTireWidth, UnitRearAxleTrackWidth, UnitRearAxleSpacing,
        UnitRearAxleCenterToRearConnector,
    };

    /// <summary>A length in meters as the vehicle details show it in the unit code: rounded to the unit's decimals.</summary>
    internal static string LengthLabel(double meters, int unitCode)
    {
        CUnitConverter converter = new CUnitConverter((int)new CUnitConverter().Meters(), unitCode);
        int decimals = converter.GetDecimal(unitCode);
        return Math.Round(meters * converter.GetScalingFactor(), decimals).ToString("F" + decimals);
    }

    /// <summary>
    /// A dimension between two points (ahead, to the left pairs from the origin point facing the heading): a length
    /// along the unit is measured on a line at the level to the left, a width across it on a line at the level ahead;
    /// extension lines reach from the points to the line, and the value (in the unit code) stands the gap beyond it.
    /// </summary>
    private static void AddDimension(CGrElementBlock* block, double* origin, double heading, double[] points, bool along, double level, double gap, double value, int unitCode, uint color)
    {
        double[] line = along ? new[] { points[0], level, points[2], level } : new[] { level, points[1], level, points[3] };
        double[] world = Place(origin, heading, points[0], points[1], line[0], line[1], points[2], points[3], line[2], line[3]);
        AddGrMember(block, NewGrLine(world, 0, color));
        AddGrMember(block, NewGrLine(world, 4, color));
        AddGrLine(block, new[] { world[2], world[3], world[6], world[7] }, color);
        double[] at = along ? new[] { (points[0] + points[2]) / 2, level + gap } : new[] { level + gap, (points[1] + points[3]) / 2 };
        AddGrLabel(block, Place(origin, heading, at), LengthLabel(value, unitCode), color);
    }

    /// <summary>
    /// The unit's dimension (an index of GetPropertyItemIndex) in the highlight colour, between the unit's points that
    /// it measures; a dimension of no length is not drawn.
    /// </summary>
    private static void AddUnitDimension(CGrElementBlock* block, Ts.Engine.CAssemblyUnit* unit, int dimension, int unitCode)
    {
        byte* details = (byte*)GetUnitDetails(unit);
        double* position = (double*)GetTailPosition(unit);
        double value = Detail(details, s_dimensions[dimension]);
        if (value == 0)
        {
            return;
        }
        double front = Detail(details, UnitBodyFrontToPivot), side = Detail(details, UnitBodyWidth) / 2;
        // An axle group's dimensions are taken at its first axle and the outer tyre on the left.
        int group = dimension < 11 ? 0 : 1;
        int axles = *(int*)(details + UnitFrontAxleNumber + 8 * group), tires = *(int*)(details + UnitFrontTireNumber + 8 * group) / 2;
        double centre = -Detail(details, UnitFrontAxleCenterToPivot + 56 * group);
        double axle = centre + (axles - 1) / 2.0 * Detail(details, UnitFrontAxleSpacing + 56 * group);
        double track = Detail(details, UnitFrontAxleTrackWidth + 56 * group) / 2;
        double tire = track + (tires - 1) / 2.0 * Detail(details, UnitFrontTireSpacing + 56 * group);
        double[] points;
        switch (dimension < 6 || dimension == 16 ? dimension : (dimension - 6) % 5 + 6)
        {
            case 0: points = new[] { 0, 0, value, 0 }; break;
            case 1: points = new[] { front, -value / 2, front, value / 2 }; break;
            case 2: points = new[] { front - value, side, front, side }; break;
            case 6: points = new[] { axle, tire - value, axle, tire }; break;
            case 7: points = new[] { axle - value / 2, tire, axle + value / 2, tire }; break;
            case 8: points = new[] { axle, tire - value / 2, axle, tire + value / 2 }; break;
            case 9: points = new[] { axle, -value / 2, axle, value / 2 }; break;
            case 10: points = new[] { axle - value, track, axle, track }; break;
            case 16: points = new[] { centre - value, 0, centre, 0 }; break;
            // Wheel base, rear connector and towbar reach back from the front pivot.
            default: points = new[] { -value, 0, 0, 0 }; break;
        }
        bool along = points[1] == points[3];
        double level = along ? side * 1.5 : front + side / 2;
        AddDimension(block, position, position[6], points, along, level, side / 2, value, unitCode, HighlightColor);
    }

    /// <summary>
    /// One unit (0 the first) of the straight vehicle and, with highlight set, the dimension that the draw context
    /// highlights with its value in the unit code; an index outside the vehicle gives an empty block.
    /// </summary>
    internal static CGrElementBlock* GenerateUnitBlock(CAsm* vehicle, int index, int unitCode, bool highlight, CAtRevitDrawContext* context)
    {
        Ts.Engine.CAssembly* assembly = (Ts.Engine.CAssembly*)vehicle;
        if (index < 0 || index >= GetUnitCount(assembly))
        {
            return NewGrBlock();
        }
        PlaceVehicle(vehicle, false);
        CGrElementBlock* block = DrawUnit2d(assembly, index);
        int dimension = *(int*)((byte*)*(int*)context + CAtRevitDrawContext.HighlightedDimension);
        if (highlight && dimension >= 0)
        {
            AddUnitDimension(block, GetUnit(assembly, index), dimension, unitCode);
        }
        return block;
    }

    /// <summary>The straight vehicle with its overall length and width, in the active document's unit.</summary>
    internal static CGrElementBlock* GenerateProfileBlock(CAsm* vehicle)
    {
        CGrElementBlock* block = GenerateVehicleBlock(vehicle, false);
        double[] box = ShapeBounds(BlockShapes(block));
        if (box[0] > box[2])
        {
            return block;
        }
        int unitCode = *(int*)*(int*)GetApplication()->drawContext();
        double* origin = stackalloc double[2];
        double margin = (box[3] - box[1]) / 4;
        AddDimension(block, origin, 0, new[] { box[0], box[3], box[2], box[3] }, true, box[3] + margin, margin, box[2] - box[0], unitCode, DrawColor);
        AddDimension(block, origin, 0, new[] { box[2], box[1], box[2], box[3] }, false, box[2] + margin, margin, box[3] - box[1], unitCode, DrawColor);
        return block;
    }

    /// <summary>
    /// The presenter's highlight: the dimension that the context highlighted for the old property goes, and with
    /// highlight set the new property's dimension (-1, none, for a property that is no dimension) takes its place.
    /// </summary>
    internal static void HighlightDimension(CAtRevitGuiPresenter* presenter, int* oldPropertyIndex, int* newPropertyIndex, bool highlight, CAtRevitDrawContext* context)
    {
        int* dimension = (int*)((byte*)*(int*)context + CAtRevitDrawContext.HighlightedDimension);
        if (*dimension == *oldPropertyIndex)
        {
            *dimension = -1;
        }
        if (highlight)
        {
            *dimension = *newPropertyIndex;
        }
    }
}
