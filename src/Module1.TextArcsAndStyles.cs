/*
 * Reads and rewrites native drawing objects (circles, text, arcs, rectangles, text styles and base
 * elements) through fields at fixed byte offsets. Most setters and transforms store the new value
 * and then set the flag bytes at offsets 80 and 16 to 1; computing circle bounds clears the byte
 * at 80 again. Arc methods marked as called through the curve interface get a pointer 120 bytes
 * into the arc, so their offsets are shifted: curve+32 is the radius at 152, curve+40 the start
 * angle at 160, and curve+48 the sweep at 168. The clone helpers all allocate raw memory, run a
 * copy constructor and free the block if that constructor throws. The last group links native line
 * styles to Revit categories through GCHandle slots held as 32-bit integers, which must be
 * allocated before a target is set or read and then freed.
 */
using StdString = std.StdString;
using AcWrapper;
using Autodesk.Revit.DB;
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Security;

internal static unsafe partial class Module1
{
  internal static void ScaleCircle(CGrCircle* e, CTsVector* scale)
  {
    // Only the first component of the scale vector is read, so the circle scales uniformly by the
    // X factor. For scale (2, 3, 1), the centre coordinates at 120..136 and the radius at 168 are
    // all doubled.
    double factor = *(double*)scale;
    byte* circle = (byte*)e;
    *(double*)(circle + 120) *= factor;
    *(double*)(circle + 128) *= factor;
    *(double*)(circle + 136) *= factor;
    *(double*)(circle + 168) *= *(double*)scale;
    // Raise both flag bytes so that bounds and other state derived from the geometry are known to
    // be stale.
    circle[80] = 1;
    circle[16] = 1;
  }

  internal static bool CircleEquals(CGrCircle* e, CGrCircle* rhs)
  {
    byte* left = (byte*)e;
    byte* right = (byte*)rhs;
    // Circles match when they have the same colour and line type, the same centre at 120, and
    // radii within 1e-06 of each other. The point at 144 is also compared through PointEqual.
    return HasSameStyle((CGrElement*)e, (CGrElement*)rhs)
      && PointEqual((CTsPoint*)(left + 120), (CTsPoint*)(right + 120))
      && Math.Abs(*(double*)(left + 168) - *(double*)(right + 168)) <= 1e-06
      && PointEqual((CTsPoint*)(left + 144), (CTsPoint*)(right + 144));
  }

  internal static CGrRect* GetCircleBounds(CGrCircle* e, CGrRect* bounds)
  {
    byte* circle = (byte*)e;
    // Clears the byte at 80 that the circle mutators set, so the stored geometry counts as current
    // once bounds have been taken from it.
    circle[80] = 0;
    double x = *(double*)(circle + 120);
    double y = *(double*)(circle + 128);
    double radius = *(double*)(circle + 168);
    // Only X and Y are used. A centre of (5, 2) with radius 3 gives min (2, -1) and max (8, 5).
    ConstructRect(bounds, x - radius, y - radius, radius + x, y + radius);
    return bounds;
  }

  internal static CGrElement.ElementType GetElementType(CGrText* e)
  {
    return CGrElement.ElementType.Text;
  }

  internal static bool ContainsPoint(CGrText* e, CTsPoint* Pt, CTsPoint* root)
  {
    return false;
  }

  internal static CGrElement* CloneText(CGrText* e, bool copyId)
  {
    // 168 bytes is the allocation size used for every text element. ConstructText copies the
    // source into that block.
    CGrText* memory = (CGrText*)@new(168u);
    CGrText* clone = null;
    bool constructed = false;
    try
    {
      if (memory != null)
      {
        clone = ConstructText(memory, e);
      }
      // Reached only if the constructor returned normally. If it threw, the flag stays false and
      // the finally block frees the raw block so it does not leak.
      constructed = true;
    }
    finally
    {
      if (!constructed)
      {
        delete(memory);
      }
    }
    // The tag is copied onto the clone only when copyId is true. Otherwise the clone keeps
    // whatever ConstructText gave it.
    CopyElementId((CGrElement*)e, copyId, (CGrElement*)clone);
    return (CGrElement*)clone;
  }

  internal static CTsElement* ToTextTsElement(CGrText* e)
  {
    return (CTsElement*)GetTextPart(e);
  }

  internal static void SetTextPosition(CGrText* e, CTsPoint* position)
  {
    byte* text = (byte*)e;
    byte* target = text + 120;
    // Skips the copy when the caller passes the object's own position field, so assigning a point
    // to itself is a no-op apart from the flags.
    if (target != (byte*)position)
    {
      *(double*)target = *(double*)position;
      *(double*)(target + 8) = *(double*)((byte*)position + 8);
      *(double*)(target + 16) = *(double*)((byte*)position + 16);
    }
    text[80] = 1;
    text[16] = 1;
  }

  internal static void SetTextContent(CGrText* e, CStringW* msg)
  {
    // Text longer than 256 characters is ignored with no error: the old content and the flags stay
    // unchanged.
    if (GetCStringLength((NativeCString*)msg) <= 256)
    {
      byte* text = (byte*)e;
      AssignCString((CStringW*)(text + 160), GetCStringChars((NativeCString*)msg));
      text[80] = 1;
      text[16] = 1;
    }
  }

  internal static void SetTextFromStdString(CGrText* e, StdString* msg)
  {
    byte* source = (byte*)msg;
    // Reads the string's length from offset 16 and applies the same 256-character limit as
    // SetTextContent.
    if ((uint)*(int*)(source + 16) <= 256u)
    {
      // If the capacity at offset 20 is 8 or more, the first field holds a pointer to the
      // characters. Below 8, the characters are stored inline at the start of the string object.
      char* chars = 8u <= (uint)*(int*)(source + 20) ? (char*)*(int*)source : (char*)source;
      byte* text = (byte*)e;
      AssignCString((CStringW*)(text + 160), chars);
      text[80] = 1;
      text[16] = 1;
    }
  }

  internal static void SetTextHeight(CGrText* e, double height)
  {
    byte* text = (byte*)e;
    *(double*)(text + 144) = height;
    text[80] = 1;
    text[16] = 1;
  }

  internal static void SetTextRotation(CGrText* e, double rotation)
  {
    byte* text = (byte*)e;
    *(double*)(text + 152) = Angle360(rotation);
    text[80] = 1;
    text[16] = 1;
  }

  internal static void TranslateText(CGrText* e, CTsVector* inputVector)
  {
    byte* text = (byte*)e;
    byte* vector = (byte*)inputVector;
    *(double*)(text + 120) += *(double*)vector;
    *(double*)(text + 128) += *(double*)(vector + 8);
    *(double*)(text + 136) += *(double*)(vector + 16);
    text[80] = 1;
    text[16] = 1;
  }

  /// <summary>
  /// Scales the insertion point about the origin and the height at 144 by the same factor. Rotation
  /// is left alone.
  /// </summary>
  internal static void ScaleText(CGrText* e, double scale)
  {
    byte* text = (byte*)e;
    *(double*)(text + 120) *= scale;
    *(double*)(text + 128) *= scale;
    *(double*)(text + 136) *= scale;
    *(double*)(text + 144) *= scale;
    text[80] = 1;
    text[16] = 1;
  }

  internal static void ScaleText(CGrText* e, CTsVector* scale)
  {
    byte* text = (byte*)e;
    byte* factors = (byte*)scale;
    *(double*)(text + 120) *= *(double*)factors;
    *(double*)(text + 128) *= *(double*)(factors + 8);
    *(double*)(text + 136) *= *(double*)(factors + 16);
    *(double*)(text + 144) *= *(double*)(factors + 8);
    text[80] = 1;
    text[16] = 1;
  }

  internal static bool NativeStringEquals(CStringW* str1, CStringW* str2)
  {
    // True only when CompareCString reports 0 for the two strings' characters.
    return CompareCString(str1, GetCStringChars((NativeCString*)str2)) == 0;
  }

  internal static CTsPoint* GetArcCenter(ArcElement* e, CTsPoint* center)
  {
    // The centre is stored as three doubles starting at offset 128. They are copied into the
    // caller's point, which is also returned.
    byte* arc = (byte*)e;
    *(double*)center = *(double*)(arc + 128);
    *(double*)((byte*)center + 8) = *(double*)(arc + 136);
    *(double*)((byte*)center + 16) = *(double*)(arc + 144);
    return center;
  }

  internal static double GetArcRadius(ArcElement* e)
  {
    return *(double*)((byte*)e + 152);
  }

  // Called through the curve interface, which sits 120 bytes into the arc.
  internal static double GetArcStartAngle(ArcElement* e)
  {
    // Through the curve interface, offset 40 is the arc's start angle at 160.
    return *(double*)((byte*)e + 40);
  }

  internal static bool IsCounterClockwise(ArcElement* e)
  {
    // Counterclockwise means a sweep greater than zero, clockwise means less than zero. A zero
    // sweep counts as neither.
    return *(double*)((byte*)e + 168) > 0d;
  }

  internal static bool IsClockwise(ArcElement* e)
  {
    return *(double*)((byte*)e + 168) < 0d;
  }

  internal static double GetArcSweep(ArcElement* e)
  {
    return *(double*)((byte*)e + 168);
  }

  internal static CGrElement.ElementType GetArcElementType(ArcElement* e)
  {
    return CGrElement.ElementType.Arc;
  }

  internal static IGrCurve.eCurveType GetArcCurveType(ArcElement* e)
  {
    return IGrCurve.eCurveType.Arc;
  }

  internal static CTsElement* ToArcTsElement(ArcElement* e)
  {
    return (CTsElement*)GetArcPart(e);
  }

  internal static CGrElement* CloneArc(ArcElement* e, bool copyId)
  {
    // Every arc is allocated with 176 bytes. The construct-then-free-on-throw pattern matches
    // CloneText.
    ArcElement* memory = (ArcElement*)@new(176u);
    ArcElement* clone = null;
    bool constructed = false;
    try
    {
      if (memory != null)
      {
        clone = ConstructArc(memory, e);
      }
      constructed = true;
    }
    finally
    {
      if (!constructed)
      {
        delete(memory);
      }
    }
    CopyElementId((CGrElement*)e, copyId, (CGrElement*)clone);
    return (CGrElement*)clone;
  }

  internal static double GetArcBulge(ArcElement* e)
  {
    double sweep = *(double*)((byte*)e + 168);
    // Bulge is tan(|sweep| / 4), carrying the sign of the sweep. A sweep of π gives tan(π/4) = 1,
    // and a sweep of -π/2 gives about -0.414.
    double bulge = Math.Tan(Math.Abs(sweep) * 0.25);
    if (sweep < 0d)
    {
      bulge = -bulge;
    }
    return bulge;
  }

  internal static void SetArcCenter(ArcElement* e, CTsPoint* center)
  {
    byte* arc = (byte*)e;
    byte* target = arc + 128;
    // Skips the self-copy when the caller passes the arc's own centre field.
    if (target != (byte*)center)
    {
      *(double*)target = *(double*)center;
      *(double*)(target + 8) = *(double*)((byte*)center + 8);
      *(double*)(target + 16) = *(double*)((byte*)center + 16);
    }
    arc[80] = 1;
    arc[16] = 1;
  }

  internal static void SetArcCenter(ArcElement* e, double x, double y, double z)
  {
    byte* arc = (byte*)e;
    *(double*)(arc + 128) = x;
    *(double*)(arc + 136) = y;
    *(double*)(arc + 144) = z;
    arc[80] = 1;
    arc[16] = 1;
  }

  internal static void SetArcRadius(ArcElement* e, double radius)
  {
    byte* arc = (byte*)e;
    *(double*)(arc + 152) = radius;
    arc[80] = 1;
    arc[16] = 1;
  }

  internal static void SetArcStartAngle(ArcElement* e, double startAngle)
  {
    byte* arc = (byte*)e;
    *(double*)(arc + 160) = startAngle;
    arc[80] = 1;
    arc[16] = 1;
    // The stored angle is reduced with the GrTwoPi remainder unless it lies within 1e-06 of
    // GrTwoPi, so a full-turn value is kept as given. C# % keeps the sign of the dividend, so a
    // negative start angle stays negative.
    if (!(Math.Abs(startAngle - GrTwoPi) <= 1e-06))
    {
      *(double*)(arc + 160) = startAngle % GrTwoPi;
    }
  }

  // Called through the curve interface, which sits 120 bytes into the arc.
  internal static double GetArcEndAngle(ArcElement* e)
  {
    byte* curve = (byte*)e;
    // The end angle is start (curve+40) plus sweep (curve+48). It is reduced by the GrTwoPi
    // remainder except near a full turn. A clockwise arc can therefore give a negative end angle.
    double endAngle = *(double*)(curve + 48) + *(double*)(curve + 40);
    if (!(Math.Abs(endAngle - GrTwoPi) <= 1e-06))
    {
      return endAngle % GrTwoPi;
    }
    return endAngle;
  }

  internal static void SetArcSweep(ArcElement* e, double sweep)
  {
    byte* arc = (byte*)e;
    *(double*)(arc + 168) = sweep;
    arc[80] = 1;
    arc[16] = 1;
    // Uses the same reduction rule as the start angle, so a sweep of exactly one full turn keeps a
    // closed circle, while larger magnitudes wrap.
    if (!(Math.Abs(sweep - GrTwoPi) <= 1e-06))
    {
      *(double*)(arc + 168) = sweep % GrTwoPi;
    }
  }

  internal static void TranslateArcCenter(ArcElement* e, CTsVector* inputVector)
  {
    byte* arc = (byte*)e;
    byte* vector = (byte*)inputVector;
    *(double*)(arc + 128) += *(double*)vector;
    *(double*)(arc + 136) += *(double*)(vector + 8);
    *(double*)(arc + 144) += *(double*)(vector + 16);
    arc[80] = 1;
    arc[16] = 1;
  }

  internal static void ScaleArc(ArcElement* e, double scale)
  {
    // Centre and radius scale together about the origin. Angles are unchanged because uniform
    // scaling keeps them.
    byte* arc = (byte*)e;
    *(double*)(arc + 128) *= scale;
    *(double*)(arc + 136) *= scale;
    *(double*)(arc + 144) *= scale;
    *(double*)(arc + 152) *= scale;
    arc[80] = 1;
    arc[16] = 1;
  }

  // Called through the curve interface, which sits 120 bytes into the arc.
  internal static void ReverseArc(ArcElement* e)
  {
    // Reversing moves the start to the old end (start + sweep, normalised by Angle360) and negates
    // the sweep, so the arc covers the same points in the opposite direction.
    byte* curve = (byte*)e;
    *(double*)(curve + 40) = Angle360(*(double*)(curve + 40) + *(double*)(curve + 48));
    *(double*)(curve + 48) *= -1d;
    *(curve - 40) = 1;
    *(curve - 104) = 1;
  }

  internal static bool ArcEquals(ArcElement* e, ArcElement* rhs)
  {
    byte* left = (byte*)e;
    byte* right = (byte*)rhs;
    // Start angles must agree within 1e-06 after any normalisation done by the setters. An arc
    // stored from 0 and one stored from a full turn therefore compare unequal.
    return HasSameStyle((CGrElement*)e, (CGrElement*)rhs)
      && PointEqual((CTsPoint*)(left + 128), (CTsPoint*)(right + 128))
      && Math.Abs(*(double*)(left + 152) - *(double*)(right + 152)) <= 1e-06
      && Math.Abs(*(double*)(left + 160) - *(double*)(right + 160)) <= 1e-06
      && FloatEqual(*(double*)(left + 168), *(double*)(right + 168));
  }

  // Called through the curve interface, which sits 120 bytes into the arc.
  internal static CTsVector* GetArcTangentAt(ArcElement* e, CTsVector* result, double par)
  {
    byte* curve = (byte*)e;
    double sweep = *(double*)(curve + 48);
    // par is the fraction of the sweep: 0 is the start angle and 1 is the end angle.
    double angle = par * sweep + *(double*)(curve + 40);
    double sine = Math.Sin(angle);
    *(double*)result = Math.Cos(angle);
    *(double*)((byte*)result + 8) = sine;
    *(double*)((byte*)result + 16) = 0d;
    // (cos, sin) is the radial direction at that angle. Turning it a quarter turn gives the
    // tangent, with the sign taken from the sweep so the tangent follows the direction of travel.
    // A zero sweep uses the negative turn.
    RotateVector(result, sweep > 0d ? 1.5707963267948966 : -1.5707963267948966);
    return result;
  }

  // Called through the curve interface, which sits 120 bytes into the arc.
  internal static double GetArcLength(ArcElement* e)
  {
    byte* curve = (byte*)e;
    // Length is |sweep × radius|. Radius 2 with sweep -π/2 gives π.
    return Math.Abs(*(double*)(curve + 48) * *(double*)(curve + 32));
  }

  // Called through the curve interface, which sits 120 bytes into the arc.
  internal static IGrCurve* CloneArcAsCurve(ArcElement* e, bool copyId)
  {
    // Steps back 120 bytes from the curve-interface pointer to the start of the full arc before
    // copying it.
    ArcElement* source = (ArcElement*)((byte*)e - 120);
    ArcElement* memory = (ArcElement*)@new(176u);
    ArcElement* clone = null;
    bool constructed = false;
    try
    {
      if (memory != null)
      {
        clone = ConstructArc(memory, source);
      }
      constructed = true;
    }
    finally
    {
      if (!constructed)
      {
        delete(memory);
      }
    }
    CopyElementId((CGrElement*)source, copyId, (CGrElement*)clone);
    // Returns the clone's own curve interface, 120 bytes in, or null if allocation failed.
    return clone != null ? (IGrCurve*)((byte*)clone + 120) : null;
  }

  internal static CGrLineArc* ToLineArc(ArcElement* e, CGrDcParams* pDcParams)
  {
    // The tolerance comes from the double at offset 8 of the parameters. Without parameters it is
    // 0.
    double tolerance = pDcParams != null ? *(double*)((byte*)pDcParams + 8) : 0d;
    // The line-arc result takes 200 bytes. The caller gets the new object and must free it.
    CGrLineArc* memory = (CGrLineArc*)@new(200u);
    CGrLineArc* lineArc = null;
    bool constructed = false;
    try
    {
      if (memory != null)
      {
        lineArc = ConstructLineArc(memory, e, tolerance);
      }
      constructed = true;
    }
    finally
    {
      if (!constructed)
      {
        delete(memory);
      }
    }
    return lineArc;
  }

  internal static int GetArcOrientation(ArcElement* e)
  {
    // Unlike the two direction tests, this gives -1 for a zero sweep as well as for a negative
    // one.
    if (*(double*)((byte*)e + 168) > 0d)
    {
      return 1;
    }
    return -1;
  }

  internal static CGrRect* CopyBoundingBox(CGrRect* e, CGrRect* rect)
  {
    // Copying a box onto itself returns at once with nothing written.
    if (e == rect)
    {
      return e;
    }
    byte* target = (byte*)e;
    byte* source = (byte*)rect;
    // A box holds a minimum corner of three doubles at 8 and a maximum corner at 32.
    byte* sourceMin = source + 8;
    byte* targetMin = target + 8;
    if (targetMin != sourceMin)
    {
      *(double*)targetMin = *(double*)sourceMin;
      *(double*)(targetMin + 8) = *(double*)(sourceMin + 8);
      *(double*)(targetMin + 16) = *(double*)(sourceMin + 16);
    }
    byte* sourceMax = source + 32;
    byte* targetMax = target + 32;
    if (targetMax != sourceMax)
    {
      *(double*)targetMax = *(double*)sourceMax;
      *(double*)(targetMax + 8) = *(double*)(sourceMax + 8);
      *(double*)(targetMax + 16) = *(double*)(sourceMax + 16);
    }
    return e;
  }

  internal static void ScaleBoundingBox(CGrRect* e, double scale)
  {
    // Scales both corners about the origin. A box from (1, 1, 0) to (3, 3, 0) scaled by 2 becomes
    // (2, 2, 0) to (6, 6, 0).
    byte* rect = (byte*)e;
    *(double*)(rect + 8) *= scale;
    *(double*)(rect + 16) *= scale;
    *(double*)(rect + 24) *= scale;
    *(double*)(rect + 32) *= scale;
    *(double*)(rect + 40) *= scale;
    *(double*)(rect + 48) *= scale;
  }

  internal static void ScaleBoundingBox(CGrRect* e, CTsVector* scale)
  {
    byte* rect = (byte*)e;
    byte* factors = (byte*)scale;
    *(double*)(rect + 8) *= *(double*)factors;
    *(double*)(rect + 16) *= *(double*)(factors + 8);
    *(double*)(rect + 24) *= *(double*)(factors + 16);
    *(double*)(rect + 32) *= *(double*)factors;
    *(double*)(rect + 40) *= *(double*)(factors + 8);
    *(double*)(rect + 48) *= *(double*)(factors + 16);
  }

  internal static void ExpandBoundingBox(CGrRect* e, CGrRect* rect)
  {
    // Grows the box on X and Y only so it also covers the other box. Z at 24 and 48 is never
    // changed.
    byte* target = (byte*)e;
    byte* other = (byte*)rect;
    if (*(double*)(other + 32) > *(double*)(target + 32))
    {
      *(double*)(target + 32) = *(double*)(other + 32);
    }
    if (*(double*)(other + 40) > *(double*)(target + 40))
    {
      *(double*)(target + 40) = *(double*)(other + 40);
    }
    if (*(double*)(other + 8) < *(double*)(target + 8))
    {
      *(double*)(target + 8) = *(double*)(other + 8);
    }
    if (*(double*)(other + 16) < *(double*)(target + 16))
    {
      *(double*)(target + 16) = *(double*)(other + 16);
    }
  }

  internal static void ExpandBoundingBox(CGrRect* e, CTsPoint* pt)
  {
    byte* target = (byte*)e;
    double x = *(double*)pt;
    double y = *(double*)((byte*)pt + 8);
    // Widens the X/Y extent to include the point; its Z is ignored. Adding (10, -2) to a box from
    // (0, 0) to (5, 5) gives (0, -2) to (10, 5).
    if (x > *(double*)(target + 32))
    {
      *(double*)(target + 32) = x;
    }
    if (y > *(double*)(target + 40))
    {
      *(double*)(target + 40) = y;
    }
    if (x < *(double*)(target + 8))
    {
      *(double*)(target + 8) = x;
    }
    if (y < *(double*)(target + 16))
    {
      *(double*)(target + 16) = y;
    }
  }

  internal static CTsPoint* GetBoundingBoxCenter(CGrRect* e, CTsPoint* center)
  {
    byte* rect = (byte*)e;
    // Only X and Y of the result are then overwritten with the midpoints. Z keeps what
    // ConstructPointAtOrigin set.
    ConstructPointAtOrigin(center);
    *(double*)center = (*(double*)(rect + 32) + *(double*)(rect + 8)) * 0.5;
    *(double*)((byte*)center + 8) = (*(double*)(rect + 40) + *(double*)(rect + 16)) * 0.5;
    return center;
  }

  internal static double GetBoundingBoxWidth(CGrRect* e)
  {
    byte* rect = (byte*)e;
    return *(double*)(rect + 32) - *(double*)(rect + 8);
  }

  internal static double GetBoundingBoxHeight(CGrRect* e)
  {
    byte* rect = (byte*)e;
    return *(double*)(rect + 40) - *(double*)(rect + 16);
  }

  internal static bool IsBoundingBoxEmpty(CGrRect* e)
  {
    byte* rect = (byte*)e;
    // Empty means all six coordinates are exactly zero. A degenerate box sitting at any other
    // single point is not empty.
    return *(double*)(rect + 8) == 0d
      && *(double*)(rect + 16) == 0d
      && *(double*)(rect + 24) == 0d
      && *(double*)(rect + 32) == 0d
      && *(double*)(rect + 40) == 0d
      && *(double*)(rect + 48) == 0d;
  }

  internal static bool TextStyleEquals(CGrTextStyle* e, CGrTextStyle* rhs)
  {
    byte* left = (byte*)e;
    byte* right = (byte*)rhs;
    // Styles are equal when both strings (offsets 4 and 8), both flag bytes (12 and 13) and both
    // integers (16 and 20) match.
    return CompareCString((CStringW*)(left + 4), GetCStringChars((NativeCString*)(right + 4))) == 0
      && CompareCString((CStringW*)(left + 8), GetCStringChars((NativeCString*)(right + 8))) == 0
      && left[12] == right[12]
      && left[13] == right[13]
      && *(int*)(left + 16) == *(int*)(right + 16)
      && *(int*)(left + 20) == *(int*)(right + 20);
  }

  internal static void SetStyleName(CGrTextStyle* e, CStringW* styleName)
  {
    AssignCString((CStringW*)((byte*)e + 4), styleName);
  }

  internal static int CompareStyleName(CGrTextStyle* e, CStringW* styleName)
  {
    return 0;
  }

  internal static CGrTextStyle* CloneTextStyle(CGrTextStyle* e)
  {
    // A text style takes 28 bytes. The result is null if allocation failed.
    CGrTextStyle* memory = (CGrTextStyle*)@new(28u);
    CGrTextStyle* clone = null;
    bool constructed = false;
    try
    {
      if (memory != null)
      {
        clone = ConstructTextStyle(memory, e);
      }
      constructed = true;
    }
    finally
    {
      if (!constructed)
      {
        delete(memory);
      }
    }
    return clone;
  }

  internal static int GetTextStyleIndex(CGrTextStyle* e)
  {
    return 0;
  }

  internal static bool HasTextStyleOverride(CGrTextStyle* e)
  {
    return false;
  }

  internal static void RegisterTextStyleCleanup()
  {
    // Queues ReleaseDefaultTextStyle with _atexit_m so it runs at shutdown. Each call queues it
    // again.
    _atexit_m(&ReleaseDefaultTextStyle);
  }

  internal static uint GetColorFromIndex(CGrColor* e, int index)
  {
    // Indices 1 through 8 map to fixed colour values. Any other index, including 0 and 9, returns
    // 0.
    switch (index)
    {
      case 1: return 0x0000FFu;
      case 2: return 0x00FF00u;
      case 3: return 0xFF0000u;
      case 4: return 0xFFFF00u;
      case 5: return 0xFF00FFu;
      case 6: return 0x00FFFFu;
      case 7: return 0xFFFFFFu;
      case 8: return 0x808080u;
      default: return 0u;
    }
  }

  internal static int GetIndexFromColor(CGrColor* e, uint color)
  {
    // This is the inverse of GetColorFromIndex for the eight listed values. Any other colour gives
    // 9, so 0 maps to 9 even though index 9 maps to 0.
    switch (color)
    {
      case 0x0000FFu: return 1;
      case 0x00FF00u: return 2;
      case 0xFF0000u: return 3;
      case 0xFFFF00u: return 4;
      case 0xFF00FFu: return 5;
      case 0x00FFFFu: return 6;
      case 0xFFFFFFu: return 7;
      case 0x808080u: return 8;
      default: return 9;
    }
  }

  internal static int GetElementKindValue(CGrElement* e)
  {
    return 1;
  }

  internal static bool HasSameStyle(CGrElement* e, CGrElement* element)
  {
    byte* left = (byte*)e;
    byte* right = (byte*)element;
    // Only colour (offset 12) and line type (offset 92) are compared. Elements on different layers
    // can still count as having the same style.
    return *(int*)(left + 12) == *(int*)(right + 12)
      && *(int*)(left + 92) == *(int*)(right + 92);
  }

  internal static void SetElementColor(CGrElement* e, int color, bool recursive)
  {
    byte* element = (byte*)e;
    *(int*)(element + 12) = color;
    // Unlike the geometry setters, element attribute setters raise only the flag at 16.
    element[16] = 1;
  }

  internal static void SetElementLayer(CGrElement* e, CStringW* layerName, bool recursive)
  {
    byte* element = (byte*)e;
    AssignCString((CStringW*)(element + 88), layerName);
    element[16] = 1;
  }

  internal static void SetElementLineType(CGrElement* e, ELineType lineType, bool recursive)
  {
    // A line type that fails CheckLineType is dropped with no error, and the element keeps its old
    // type.
    if (CheckLineType(lineType))
    {
      byte* element = (byte*)e;
      *(int*)(element + 92) = (int)lineType;
      element[16] = 1;
    }
  }

  internal static void CopyElementId(CGrElement* e, bool copyId, CGrElement* pElement)
  {
    if (copyId)
    {
      CopyElementIdTag(pElement, e);
    }
  }

  internal static void SetElementVisible(CGrElement* e, bool visible)
  {
    byte* element = (byte*)e;
    // The flag is raised only when visibility actually changes, so setting the current value again
    // marks nothing.
    if (element[96] != (visible ? 1 : 0))
    {
      *(bool*)(element + 96) = visible;
      element[16] = 1;
    }
  }

  internal static void SetElementIdTag(CGrElement* e, int idTag, bool recursive)
  {
    byte* element = (byte*)e;
    *(int*)(element + 104) = idTag;
    // The byte at 108 records that an id tag has been set.
    element[108] = 1;
  }

  internal static CGrElement* MatchElementTag(CGrElement* e, CStringW* tag)
  {
    int ownTag = *(int*)((byte*)e + 100);
    // Offset 100 holds a pointer to the element's tag characters. When it is zero nothing matches.
    // Otherwise the comparison ignores case.
    if (ownTag != 0 && CompareNoCase((char*)ownTag, GetCStringChars((NativeCString*)tag)) == 0)
    {
      return e;
    }
    return null;
  }

  internal static void RegisterLineStyleCleanup()
  {
    _atexit_m(&ReleaseRevitLineStyle);
  }

  internal static GraphicsStyle CreateLineStyleGraphicsStyle(CGrRevitLineStyle* e, StdString* name, uint color)
  {
    GraphicsStyle graphicsStyle = null;
    try
    {
      // The style name comes from the native string's characters and becomes the new subcategory's
      // name under the category held in the handle at offset 4.
      string styleName = new string(GetStringChars(name));
      CategoryHandle* parentHandle = (CategoryHandle*)((byte*)e + 4);
      Category subcategory = GetCategoriesHandleTarget((CategoriesHandle*)e).NewSubcategory(GetCategoryFromHandle(parentHandle), styleName);
      SetLineStyleColor(e, subcategory, color);
      // The projection graphics style of the new subcategory is the value returned.
      graphicsStyle = subcategory.GetGraphicsStyle(GraphicsStyleType.Projection);
      // The handles at offsets 4 and 12 are repointed to the subcategory's parent and to the
      // style's category. The map at 16 is then rebuilt from that category's subcategories.
      SetCategoryHandleTarget(parentHandle, subcategory.Parent);
      CategoryHandle* styleCategoryHandle = (CategoryHandle*)((byte*)e + 12);
      SetCategoryHandleTarget(styleCategoryHandle, graphicsStyle.GraphicsStyleCategory);
      StoreCategoryNameMap((CategoryNameMapHandle*)((byte*)e + 16), ReadCategoryHandle(styleCategoryHandle).SubCategories);
    }
    catch (Exception)
    {
    }
    // Any exception is swallowed. The result is null if the failure came before the graphics style
    // was fetched, and the style otherwise, even if later updates did not finish.
    return graphicsStyle;
  }

  internal static void ReleaseOwnedPointer(LineStylePtr* e)
  {
    // The slot holds a raw 32-bit address. A zero slot means nothing is owned and nothing is
    // released.
    CGrRevitLineStyle* lineStyle = (CGrRevitLineStyle*)*(int*)e;
    if (lineStyle != null)
    {
      // The native destructor runs before the memory is freed, so the line style's own members are
      // released first.
      DestroyRevitLineStyle(lineStyle);
      delete(lineStyle);
    }
  }

  [SecuritySafeCritical]
  [DebuggerStepThrough]
  internal static CategoriesHandle* AllocCategoriesHandle(CategoriesHandle* e)
  {
    *(int*)e = ((IntPtr)GCHandle.Alloc(null)).ToInt32();
    return e;
  }

  [DebuggerStepThrough]
  [SecurityCritical]
  internal static void FreeCategoriesHandle(CategoriesHandle* e)
  {
    // Turns the stored integer back into the handle, frees it, and zeroes the slot so a later read
    // sees no handle.
    GCHandle handle = (GCHandle)new IntPtr(*(int*)e);
    handle.Free();
    *(int*)e = 0;
  }

  [DebuggerStepThrough]
  [SecurityCritical]
  internal static CategoriesHandle* SetCategoriesHandleTarget(CategoriesHandle* e, Categories t)
  {
    // Replaces the handle's target in place. The handle value in the slot does not change.
    GCHandle handle = (GCHandle)new IntPtr(*(int*)e);
    handle.Target = t;
    return e;
  }

  [SecuritySafeCritical]
  internal static Categories GetCategoriesHandleTarget(CategoriesHandle* e)
  {
    GCHandle handle = (GCHandle)new IntPtr(*(int*)e);
    // The target is cast to Categories. It is null until SetCategoriesHandleTarget has been
    // called.
    return (Categories)handle.Target;
  }

  [SecuritySafeCritical]
  [DebuggerStepThrough]
  internal static CategoryHandle* AllocCategoryHandle(CategoryHandle* e)
  {
    *(int*)e = ((IntPtr)GCHandle.Alloc(null)).ToInt32();
    return e;
  }

  [SecurityCritical]
  [DebuggerStepThrough]
  internal static void FreeCategoryHandle(CategoryHandle* e)
  {
    // Releases the Category handle and zeroes the slot, as FreeCategoriesHandle does.
    GCHandle handle = (GCHandle)new IntPtr(*(int*)e);
    handle.Free();
    *(int*)e = 0;
  }

  [SecurityCritical]
  [DebuggerStepThrough]
  internal static CategoryHandle* SetCategoryHandleTarget(CategoryHandle* e, Category t)
  {
    // Used by CreateLineStyleGraphicsStyle to point the style's category slots at new Revit
    // categories.
    GCHandle handle = (GCHandle)new IntPtr(*(int*)e);
    handle.Target = t;
    return e;
  }
}
