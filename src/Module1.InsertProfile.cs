// The vehicle profile that the insert profile command draws into the document: the vehicle drawing objects' plan of
// the straight vehicle (Module1.Drawing.cs), placed at a point of the document and in its feet, as plain graphics
// elements that a host drawing context makes detail curves and text of.
using System;
using System.Collections.Generic;
using ElementType = CGrElement.ElementType;

internal static unsafe partial class Module1
{
    /// <summary>
    /// The straight vehicle's plan in feet, the first unit's front pivot at (x, y) and heading along x: each edge of the
    /// body and tyre outlines and each axle and towbar a line, each connector a circle, and the name a text centred a
    /// quarter of the vehicle's width below it, as high as that quarter. All in one block, which the caller releases.
    /// </summary>
    internal static CGrElementBlock* GenerateDocumentProfile(Ts.Vehicle.CAsm* vehicle, string name, double x, double y)
    {
        CGrElementBlock* drawing = GenerateVehicleBlock(vehicle, false);
        double feet = ConvertLength(CGrUnits.eUnitType.Meters, 1.0, CGrUnits.eUnitType.Feet);
        SetVectorComponents((CTsVector*)((byte*)drawing + 120), x, y, 0);
        SetVectorComponents((CTsVector*)((byte*)drawing + 152), feet, feet, 1);
        List<CanvasShape> shapes = BlockShapes(drawing);
        ReleaseGrElement((CGrElement*)drawing);

        CGrElementBlock* profile = NewGrBlock();
        foreach (CanvasShape shape in shapes)
        {
            double[] p = shape.Points;
            switch (shape.Type)
            {
                case ElementType.grLine:
                    AddGrLine(profile, p, shape.Color);
                    break;
                case ElementType.grPolyline:
                    for (int i = 0; i < p.Length; i += 2)
                    {
                        int next = (i + 2) % p.Length;
                        AddGrLine(profile, new[] { p[i], p[i + 1], p[next], p[next + 1] }, shape.Color);
                    }
                    break;
                case ElementType.grCircle:
                    AddGrCircle(profile, p[0], p[1], shape.Size, shape.Color);
                    break;
            }
        }
        double[] box = ShapeBounds(shapes);
        if (box[0] <= box[2])
        {
            double quarter = (box[3] - box[1]) / 4;
            AddGrLabel(profile, new[] { (box[0] + box[2]) / 2, box[1] - quarter }, name, DrawColor);
            int* members = (int*)((byte*)profile + 176);
            *(double*)(*(int*)(members[1] - 4) + 144) = quarter;
        }
        return profile;
    }
}
