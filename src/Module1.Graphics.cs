using System;
using System.Runtime.InteropServices;
using Autodesk.Revit.DB;

/// <summary>
/// The graphics elements' constructors, copies and sub-objects, the bounding box, point and vector pieces, the units,
/// line and text styles, and the host drawing contexts.
///
/// Layouts (32-bit, as the callers read them):
///   element (CGrElement): 0 class word (here the element type), 12 colour, 16 changed flag, 24 bounding box,
///     80 bounds-changed flag, 88 layer (CStringW), 92 line type, 96 visible, 100 tag, 104 id tag, 108 id set; 112 bytes.
///   line 176: curve part at 120 with start 128, end 152.   circle 176: part at 112, centre 120, normal 144, radius 168.
///   arc 176: part at 120, centre 128, radius 152, start 160, sweep 168.   text 168: part at 112, position 120,
///     height 144, rotation 152, text 160.   polyline 144: part at 120, curve pointers 124/128/132, closed 136.
///   group 144: element pointers 120/124/128.   block 216: part at 112, position 120, rotation 144, scale 152, member
///     pointers 176/180/184, changed 208, label 212.   arc of lines 200: points 176, count 180, radius 184, tolerance 192.
///   host drawing context (CGrRevitDc): keys 8 and 16, document handle 24, host element handle 28, unique id 32,
///     the element drawn 56.
/// </summary>
internal static unsafe partial class Module1
{
    private const double GrTwoPi = 6.283185307179586;

    /// <summary>The parts every element starts with: its type, an empty box and layer, visible and changed.</summary>
    private static void InitGrElement(CGrElement* e, CGrElement.ElementType type)
    {
        byte* p = (byte*)e;
        *(int*)p = (int)type;
        ConstructRect((CGrRect*)(p + 24));
        AtlStringData.Construct((CStringW*)(p + 88));
        p[96] = 1;
        p[80] = 1;
        p[16] = 1;
    }

    /// <summary>Copies an element of the given size; the copy gets a layer string of its own.</summary>
    private static void CopyGrElement(void* target, void* source, int size)
    {
        Buffer.MemoryCopy(source, target, size, size);
        AtlStringData.ConstructCopy((CStringW*)((byte*)target + 88), (CStringW*)((byte*)source + 88));
    }

    private static void SetGrPoint(byte* p, XYZ point)
    {
        *(double*)p = point.X;
        *(double*)(p + 8) = point.Y;
        *(double*)(p + 16) = point.Z;
    }

    private static XYZ GrPoint(byte* p) => new XYZ(*(double*)p, *(double*)(p + 8), *(double*)(p + 16));

    internal static CGrLine* ConstructLine(CGrLine* line, Autodesk.Revit.DB.Element element, Curve curve)
    {
        InitGrElement((CGrElement*)line, CGrElement.ElementType.grLine);
        SetGrPoint((byte*)line + 128, curve.GetEndPoint(0));
        SetGrPoint((byte*)line + 152, curve.GetEndPoint(1));
        SetElementIdTag((CGrElement*)line, element.Id.IntegerValue, false);
        return line;
    }

    internal static CGrLine* ConstructLine(CGrLine* line, CGrLine* source)
    {
        CopyGrElement(line, source, 176);
        return line;
    }

    /// <summary>A full circle: the unbound arc's centre and radius, lying in the view plane.</summary>
    internal static CGrCircle* ConstructCircle(CGrCircle* circle, Autodesk.Revit.DB.Element element, Curve curve)
    {
        Arc arc = (Arc)curve;
        byte* p = (byte*)circle;
        InitGrElement((CGrElement*)circle, CGrElement.ElementType.grCircle);
        SetGrPoint(p + 120, arc.Center);
        SetGrPoint(p + 144, new XYZ(0, 0, 1));
        *(double*)(p + 168) = arc.Radius;
        SetElementIdTag((CGrElement*)circle, element.Id.IntegerValue, false);
        return circle;
    }

    internal static CGrCircle* ConstructCircle(CGrCircle* circle, CGrCircle* source)
    {
        CopyGrElement(circle, source, 176);
        return circle;
    }

    /// <summary>A bound arc, swept counter-clockwise from its start angle to its end angle.</summary>
    internal static ArcElement* ConstructArc(ArcElement* arcElement, Autodesk.Revit.DB.Element element, Curve curve)
    {
        Arc arc = (Arc)curve;
        byte* p = (byte*)arcElement;
        InitGrElement((CGrElement*)arcElement, CGrElement.ElementType.Arc);
        SetGrPoint(p + 128, arc.Center);
        *(double*)(p + 152) = arc.Radius;
        *(double*)(p + 160) = arc.StartAngle;
        *(double*)(p + 168) = arc.EndAngle - arc.StartAngle;
        SetElementIdTag((CGrElement*)arcElement, element.Id.IntegerValue, false);
        return arcElement;
    }

    internal static ArcElement* ConstructArc(ArcElement* arc, ArcElement* source)
    {
        CopyGrElement(arc, source, 176);
        return arc;
    }

    internal static CGrText* ConstructText(CGrText* text, TextNote note)
    {
        byte* p = (byte*)text;
        InitGrElement((CGrElement*)text, CGrElement.ElementType.Text);
        SetGrPoint(p + 120, note.Coord);
        AtlStringData.Construct((CStringW*)(p + 160));
        fixed (char* chars = note.Text) AssignCString((CStringW*)(p + 160), chars);
        SetElementIdTag((CGrElement*)text, note.Id.IntegerValue, false);
        return text;
    }

    internal static CGrText* ConstructText(CGrText* text, CGrText* source)
    {
        CopyGrElement(text, source, 168);
        AtlStringData.ConstructCopy((CStringW*)((byte*)text + 160), (CStringW*)((byte*)source + 160));
        return text;
    }

    internal static CGrTextStyle* ConstructTextStyle(CGrTextStyle* style, CGrTextStyle* source)
    {
        Buffer.MemoryCopy(source, style, 28, 28);
        AtlStringData.ConstructCopy((CStringW*)((byte*)style + 4), (CStringW*)((byte*)source + 4));
        AtlStringData.ConstructCopy((CStringW*)((byte*)style + 8), (CStringW*)((byte*)source + 8));
        return style;
    }

    // The element's own (CTsElement) part.
    internal static CTsElement* GetLineElement(CGrLine* e) => (CTsElement*)((byte*)e + 120);

    internal static CTsElement* GetPolylineElement(CGrPolyline* e) => (CTsElement*)((byte*)e + 120);

    internal static void* GetArcPart(ArcElement* e) => (byte*)e + 120;

    internal static CTsElement* GetCircleElement(CGrCircle* e) => (CTsElement*)((byte*)e + 112);

    internal static void* GetTextPart(CGrText* e) => (byte*)e + 112;

    /// <summary>A copy of any element, by the type in its class word; null for a type that has no copy.</summary>
    private static CGrElement* CloneGrElement(CGrElement* e, bool copyId)
    {
        switch ((CGrElement.ElementType)(*(int*)e))
        {
            case CGrElement.ElementType.grLine: return CloneLine((CGrLine*)e, copyId);
            case CGrElement.ElementType.Arc: return CloneArc((ArcElement*)e, copyId);
            case CGrElement.ElementType.grCircle: return CloneCircle((CGrCircle*)e, copyId);
            case CGrElement.ElementType.grPolyline: return ClonePolyline((CGrPolyline*)e, copyId);
            case CGrElement.ElementType.Text: return CloneText((CGrText*)e, copyId);
            case CGrElement.ElementType.Group: return CloneGroup((CGrGroup*)e, copyId);
            case CGrElement.ElementType.Block: return CloneElementBlock((CGrElementBlock*)e, copyId);
            case CGrElement.ElementType.Line: return CloneLineArc((CGrLineArc*)e, copyId);
            default: return null;
        }
    }

    /// <summary>Fills a pointer vector (begin, end, capacity end) with the given number of slots from source.</summary>
    private static int* NewGrPointerVector(byte* vector, int count)
    {
        int* block = count == 0 ? null : (int*)@new((uint)(count * 4));
        *(int*)vector = (int)block;
        *(int*)(vector + 4) = (int)block;
        *(int*)(vector + 8) = (int)block + count * 4;
        return block;
    }

    /// <summary>The copy holds copies of the source's curves (lines, arcs, arcs of lines).</summary>
    internal static CGrPolyline* ConstructPolyline(CGrPolyline* polyline, CGrPolyline* source)
    {
        CopyGrElement(polyline, source, 144);
        int count = GetPolylineCurveCount(source);
        int* curves = NewGrPointerVector((byte*)polyline + 124, count);
        int* sourceCurves = (int*)*(int*)((byte*)source + 124);
        for (int i = 0; i < count; i++)
        {
            IGrCurve* curve = (IGrCurve*)sourceCurves[i];
            switch ((CGrElement.ElementType)(*(int*)((byte*)curve - 120)))
            {
                case CGrElement.ElementType.Arc: curves[i] = (int)CloneArcAsCurve((ArcElement*)curve, true); break;
                case CGrElement.ElementType.Line: curves[i] = (int)CloneLineArcAsCurve((CGrLineArc*)curve, true); break;
                default: curves[i] = (int)CloneAsCurve((CGrLine*)curve, true); break;
            }
        }
        *(int*)((byte*)polyline + 128) = (int)(curves + count);
        return polyline;
    }

    internal static CGrGroup* ConstructGroup(CGrGroup* group, CGrGroup* source)
    {
        CopyGrElement(group, source, 144);
        CloneGrElements((byte*)group + 120, (byte*)source + 120);
        return group;
    }

    /// <summary>Fills the element pointer vector at target with copies of the elements in the one at source.</summary>
    private static void CloneGrElements(byte* target, byte* source)
    {
        int* sourceElements = (int*)*(int*)source;
        int count = (int)(*(int*)(source + 4) - (int)sourceElements) >> 2;
        int* elements = NewGrPointerVector(target, count);
        for (int i = 0; i < count; i++) elements[i] = (int)CloneGrElement((CGrElement*)sourceElements[i], true);
        *(int*)(target + 4) = (int)(elements + count);
    }

    /// <summary>The block's copy holds copies of its members and a label of its own.</summary>
    internal static CGrElementBlock* ConstructElementBlock(CGrElementBlock* block, CGrElementBlock* source)
    {
        CopyGrElement(block, source, 216);
        CloneGrElements((byte*)block + 176, (byte*)source + 176);
        AtlStringData.ConstructCopy((CStringW*)((byte*)block + 212), (CStringW*)((byte*)source + 212));
        return block;
    }

    internal static void* GetBlockPart(CGrElementBlock* e) => (byte*)e + 112;

    /// <summary>A block of the host group's members (those that have a graphics element), labelled with its name.</summary>
    internal static CGrElementBlock* ConstructElementBlock(CGrElementBlock* block, Group group)
    {
        byte* p = (byte*)block;
        InitGrElement((CGrElement*)block, CGrElement.ElementType.Block);
        SetVectorComponents((CTsVector*)(p + 152), 1, 1, 1);
        int* members = NewGrPointerVector(p + 176, group.Members.Count);
        int count = 0;
        foreach (ElementId id in group.Members)
        {
            CGrElement* member = CreateNativeElement(null, group.Document.GetElement(id));
            if (member != null) members[count++] = (int)member;
        }
        *(int*)(p + 180) = (int)(members + count);
        AtlStringData.Construct((CStringW*)(p + 212));
        fixed (char* name = group.Name) AssignCString((CStringW*)(p + 212), name);
        p[208] = 1;
        SetElementIdTag((CGrElement*)block, group.Id.IntegerValue, false);
        return block;
    }

    /// <summary>Lengths of the host's model are in decimal feet.</summary>
    internal static CGrRevitUnits* ConstructRevitUnits(CGrRevitUnits* units)
    {
        *(int*)units = 0;
        *(CGrUnits.eUnitType*)((byte*)units + 4) = CGrUnits.eUnitType.Feet;
        return units;
    }

    internal static void CopyElementIdTag(CGrElement* target, CGrElement* source)
    {
        *(int*)((byte*)target + 104) = *(int*)((byte*)source + 104);
        ((byte*)target)[108] = ((byte*)source)[108];
    }

    /// <summary>Line types are counted from 0; a negative one is no line type.</summary>
    internal static bool CheckLineType(ELineType lineType) => (int)lineType >= 0;

    /// <summary>Bounding box: the zero box, a copy, and a flat box from its corners.</summary>
    internal static void ConstructRect(CGrRect* rect)
    {
        for (int i = 0; i < 56; i += 4) *(int*)((byte*)rect + i) = 0;
    }

    internal static void ConstructRect(CGrRect* rect, CGrRect* source) => Buffer.MemoryCopy(source, rect, 56, 56);

    internal static void ConstructRect(CGrRect* rect, double minX, double minY, double maxX, double maxY)
    {
        ConstructRect(rect);
        *(double*)((byte*)rect + 8) = minX;
        *(double*)((byte*)rect + 16) = minY;
        *(double*)((byte*)rect + 32) = maxX;
        *(double*)((byte*)rect + 40) = maxY;
    }

    /// <summary>Resets the box so that the first point it is expanded by becomes both corners.</summary>
    internal static void ResetRect(CGrRect* rect)
    {
        ConstructRect(rect, double.MaxValue, double.MaxValue, -double.MaxValue, -double.MaxValue);
    }

    internal static void InitEmptyRect(CGrRect* rect) => ResetRect(rect);

    internal static void CopyRect(CGrRect* rect, CGrRect* source) => CopyBoundingBox(rect, source);

    // Points and vectors start at the origin.
    internal static void ConstructPointAtOrigin(CTsPoint* point) => SetPoint3(point, 0);

    internal static void SetPoint3(CTsPoint* point) => SetPoint3(point, 0);

    internal static void SetPoint3(CTsPoint* point, int value)
    {
        *(double*)point = value;
        *(double*)((byte*)point + 8) = value;
        *(double*)((byte*)point + 16) = value;
    }

    internal static void SetVectorComponents(CTsVector* vector) => SetVectorComponents(vector, 0, 0, 0);

    /// <summary>Turns the vector about the z axis by the angle (radians, counter-clockwise).</summary>
    internal static void RotateVector(CTsVector* vector, double angle)
    {
        double x = *(double*)vector, y = *(double*)((byte*)vector + 8);
        double cos = Math.Cos(angle), sin = Math.Sin(angle);
        *(double*)vector = x * cos - y * sin;
        *(double*)((byte*)vector + 8) = x * sin + y * cos;
    }

    /// <summary>A vehicle position: two points and two doubles, 64 bytes.</summary>
    internal static void CopyVehPosition(Ts.Engine.Bicycle2d._tagVehPosition2d* target, Ts.Engine.Bicycle2d._tagVehPosition2d* source)
    {
        Buffer.MemoryCopy(source, target, 64, 64);
    }

    /// <summary>A reader's error: the token (12 bytes), a copy of the message, and the extra location.</summary>
    internal static void ConstructErrorInfoCopy(std.ErrorInfoAllocator* allocator, GrJson.Reader.ErrorInfo* target, GrJson.Reader.ErrorInfo* source)
    {
        if (target == null) return;
        Buffer.MemoryCopy(source, target, 12, 12);
        ResetErrorInfo(target);
        AssignString((std.StdString*)((byte*)target + 12), (std.StdString*)((byte*)source + 12), 0u, uint.MaxValue);
        *(int*)((byte*)target + 36) = *(int*)((byte*)source + 36);
    }

    internal static CGrCliDcParams* ConstructCliDcParams(CGrCliDcParams* parameters, CGrCliDcParams* source)
    {
        Buffer.MemoryCopy(source, parameters, 120, 120);
        AtlStringData.ConstructCopy((CStringW*)((byte*)parameters + 20), (CStringW*)((byte*)source + 20));
        return parameters;
    }

    /// <summary>
    /// An arc drawn as straight segments: the points along the arc, close enough that no segment strays further than
    /// the tolerance from it (at most 10 degrees per segment when there is no usable tolerance).
    /// </summary>
    internal static CGrLineArc* ConstructLineArc(CGrLineArc* lineArc, ArcElement* arc, double tolerance)
    {
        byte* p = (byte*)lineArc;
        byte* source = (byte*)arc;
        Buffer.MemoryCopy(source, p, 120, 120);
        AtlStringData.ConstructCopy((CStringW*)(p + 88), (CStringW*)(source + 88));
        *(int*)p = (int)CGrElement.ElementType.Line;
        p[80] = 1;
        double radius = *(double*)(source + 152), start = *(double*)(source + 160), sweep = *(double*)(source + 168);
        double step = tolerance > 0 && tolerance < radius ? 2 * Math.Acos(1 - tolerance / radius) : Math.PI / 18;
        int segments = Math.Max(1, (int)Math.Ceiling(Math.Abs(sweep) / step));
        byte* points = (byte*)@new((uint)((segments + 1) * 24));
        for (int i = 0; i <= segments; i++)
        {
            double angle = start + sweep * i / segments;
            *(double*)(points + i * 24) = *(double*)(source + 128) + radius * Math.Cos(angle);
            *(double*)(points + i * 24 + 8) = *(double*)(source + 136) + radius * Math.Sin(angle);
            *(double*)(points + i * 24 + 16) = *(double*)(source + 144);
        }
        *(int*)(p + 176) = (int)points;
        *(int*)(p + 180) = segments + 1;
        *(double*)(p + 184) = radius;
        *(double*)(p + 192) = tolerance;
        return lineArc;
    }

    internal static CGrLineArc* ConstructLineArc(CGrLineArc* lineArc, CGrLineArc* source)
    {
        CopyGrElement(lineArc, source, 200);
        int bytes = *(int*)((byte*)source + 180) * 24;
        void* points = @new((uint)bytes);
        Buffer.MemoryCopy((void*)*(int*)((byte*)source + 176), points, bytes, bytes);
        *(int*)((byte*)lineArc + 176) = (int)points;
        return lineArc;
    }

    /// <summary>The line style's colour (red in the low byte) becomes its subcategory's line colour.</summary>
    internal static void SetLineStyleColor(CGrRevitLineStyle* style, Category subcategory, uint color)
    {
        subcategory.LineColor = new Color((byte)color, (byte)(color >> 8), (byte)(color >> 16));
    }

    /// <summary>Releases the line style's handles: categories, parent category, style map, style category, name map.</summary>
    internal static void DestroyRevitLineStyle(CGrRevitLineStyle* style)
    {
        byte* p = (byte*)style;
        FreeHandleSlot((CategoryNameMapHandle*)(p + 16));
        FreeCategoryHandle((CategoryHandle*)(p + 12));
        FreeStyleHandle((GraphicsStyleMapHandle*)(p + 8));
        FreeCategoryHandle((CategoryHandle*)(p + 4));
        FreeCategoriesHandle((CategoriesHandle*)p);
    }

    /// <summary>The plug-in's one line style and one default text style, released when it unloads.</summary>
    internal static int s_revitLineStyle, s_defaultTextStyle;

    internal static void ReleaseRevitLineStyle()
    {
        fixed (int* holder = &s_revitLineStyle) ReleaseOwnedPointer((LineStylePtr*)holder);
        s_revitLineStyle = 0;
    }

    internal static void ReleaseDefaultTextStyle()
    {
        byte* style = (byte*)s_defaultTextStyle;
        if (style == null) return;
        AtlStringData.Release((char*)*(int*)(style + 4));
        AtlStringData.Release((char*)*(int*)(style + 8));
        delete(style);
        s_defaultTextStyle = 0;
    }

    /// <summary>Makes the host's element for a graphics element in the document: detail curves, a text note, or a
    /// group of the parts of a polyline, group or block.</summary>
    private static Autodesk.Revit.DB.Element NewHostElement(Document document, CGrElement* e)
    {
        byte* p = (byte*)e;
        switch ((CGrElement.ElementType)(*(int*)p))
        {
            case CGrElement.ElementType.grLine:
                return document.Add(new DetailLine { GeometryCurve = Line.CreateBound(GrPoint(p + 128), GrPoint(p + 152)) });
            case CGrElement.ElementType.Arc:
                double start = *(double*)(p + 160), end = start + *(double*)(p + 168);
                return document.Add(new DetailArc { GeometryCurve = Arc.Create(GrPoint(p + 128), *(double*)(p + 152), Math.Min(start, end), Math.Max(start, end)) });
            case CGrElement.ElementType.grCircle:
                Arc circle = Arc.Create(GrPoint(p + 120), *(double*)(p + 168), 0, GrTwoPi);
                circle.MakeUnbound();
                return document.Add(new DetailArc { GeometryCurve = circle });
            case CGrElement.ElementType.Text:
                return document.Add(new TextNote { Coord = GrPoint(p + 120), Text = new string((char*)*(int*)(p + 160)) });
            case CGrElement.ElementType.grPolyline:
                return NewHostGroup(document, p + 124, -120);
            case CGrElement.ElementType.Group:
                return NewHostGroup(document, p + 120, 0);
            case CGrElement.ElementType.Block:
                return NewHostGroup(document, p + 176, 0);
            default:
                return null;
        }
    }

    /// <summary>A host group of the elements in a pointer vector (each pointer adjusted to its whole element).</summary>
    private static Group NewHostGroup(Document document, byte* vector, int adjust)
    {
        var group = new Group();
        for (int* item = (int*)*(int*)vector; item != (int*)*(int*)(vector + 4); item++)
        {
            var member = NewHostElement(document, (CGrElement*)(*item + adjust));
            if (member != null) group.Members.Add(member.Id);
        }
        return document.Add(group);
    }

    private static void SetDcHostElement(void* dc, Autodesk.Revit.DB.Element element)
    {
        int* slot = (int*)((byte*)dc + 28);
        if (*slot == 0)
        {
            *slot = (int)GCHandle.ToIntPtr(GCHandle.Alloc(element));
            return;
        }
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*slot));
        handle.Target = element;
    }

    /// <summary>The host element of a drawing context; the first call draws it into the context's document.</summary>
    private static Autodesk.Revit.DB.Element DcHostElement(void* dc)
    {
        int slot = *(int*)((byte*)dc + 28);
        var element = slot == 0 ? null : (Autodesk.Revit.DB.Element)GCHandle.FromIntPtr(new IntPtr(slot)).Target;
        if (element == null)
        {
            element = NewHostElement(GetDocumentFromHandle((DocumentHandle*)((byte*)dc + 24)), (CGrElement*)*(int*)((byte*)dc + 56));
            SetDcHostElement(dc, element);
        }
        return element;
    }

    internal static Autodesk.Revit.DB.Element LineDcHostElement(CGrRevitLineDc* dc) => DcHostElement(dc);

    internal static Autodesk.Revit.DB.Element ArcDcHostElement(CGrRevitArcDc* dc) => DcHostElement(dc);

    internal static Autodesk.Revit.DB.Element CircleDcHostElement(CGrRevitCircleDc* dc) => DcHostElement(dc);

    internal static Autodesk.Revit.DB.Element PolylineDcHostElement(CGrRevitPolylineDc* dc) => DcHostElement(dc);

    internal static Autodesk.Revit.DB.Element BlockDcHostElement(CGrRevitBlockDc* dc) => DcHostElement(dc);

    internal static Autodesk.Revit.DB.Element TextDcHostElement(CGrRevitTextDc* dc) => DcHostElement(dc);
}
