/// <summary>
/// The vehicle profiles (CDrawProfileVehicle, and CDrawProfileTable with its table of the vehicle's data): drawable
/// objects (Ts.Draw.CDrawableObj) that put a vehicle's drawing into the block they draw into. Layout: the block that
/// receives the profile at 8 (the owner), the valid flag at 12, the vehicle's drawing (a block of graphics elements,
/// with its bounding box at 24) at 16, the vehicle's details (CAsmDetails) at 20.
/// </summary>
internal static unsafe partial class Module1
{
    /// <summary>The details' texts that the table lists, a row each: name, library, type and class.</summary>
    private static readonly int[] s_profileTableRows = { AsmName, AsmLibrary, AsmType, AsmClass };

    /// <summary>~CDrawProfile: the base drawable object's teardown; the profile no longer refers to a drawing.</summary>
    internal static void DestroyProfile(CDrawProfile* profile)
    {
        DestroyDrawableObj((Ts.Draw.CDrawableObj*)profile);
        *(int*)((byte*)profile + 16) = 0;
        *(int*)((byte*)profile + 20) = 0;
    }

    /// <summary>Whether the profile can be drawn: 0 when it has a block to draw into and a drawing with elements, else 1.</summary>
    internal static int ValidateProfile(CDrawProfile* profile)
    {
        byte* p = (byte*)profile;
        byte* drawing = (byte*)*(int*)(p + 16);
        bool valid = *(int*)(p + 8) != 0 && drawing != null && *(int*)(drawing + 176) != *(int*)(drawing + 180);
        p[12] = (byte)(valid ? 1 : 0);
        return valid ? 0 : 1;
    }

    /// <summary>A copy of the vehicle's drawing joins the block the profile draws into.</summary>
    internal static void AddProfileDrawing(CDrawProfile* profile)
    {
        byte* p = (byte*)profile;
        AddProfileElement(p, CloneElementBlock((CGrElementBlock*)*(int*)(p + 16), false));
    }

    /// <summary>Appends the element to the members of the block the profile draws into.</summary>
    private static void AddProfileElement(byte* profile, CGrElement* element)
    {
        CGrElement** slot = (CGrElement**)@new(4);
        *(int*)slot = (int)element;
        InsertElementPointer((ElementList*)(*(int*)(profile + 8) + 176), slot);
        delete(slot);
    }

    /// <summary>
    /// The table: a text row for each of the vehicle's name, library, type and class, from the left of the drawing's
    /// bounding box downwards below it; a row is a tenth of the drawing's length high (1 for a drawing of no length).
    /// </summary>
    internal static void AddProfileTable(CDrawProfileTable* profile)
    {
        byte* p = (byte*)profile;
        byte* box = (byte*)*(int*)(p + 16) + 24;
        byte* details = (byte*)*(int*)(p + 20);
        double height = (*(double*)(box + 32) - *(double*)(box + 8)) / 10;
        if (height <= 0) height = 1;
        for (int row = 0; row < s_profileTableRows.Length; row++)
        {
            byte* text = (byte*)@new(168);
            InitGrElement((CGrElement*)text, CGrElement.ElementType.Text);
            SetVectorComponents((CTsVector*)(text + 120), *(double*)(box + 8), *(double*)(box + 16) - (row + 1.5) * height, 0);
            *(double*)(text + 144) = height * 0.8;
            AtlStringData.Construct((CStringW*)(text + 160));
            AssignCString((CStringW*)(text + 160), StdWideString.Data((std.StdString*)(details + s_profileTableRows[row])));
            AddProfileElement(p, (CGrElement*)text);
        }
    }
}
