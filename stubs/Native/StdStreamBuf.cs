// Stand-in for the C++ standard library's wide stream buffer members that the file-buffer routines call (the release
// build of the 32-bit library, in the layout the callers read). basic_streambuf: 0 table, 4 lock, 8 _Gfirst, 12 _Pfirst,
// 16 _IGfirst, 20 _IPfirst, 24 _Gnext, 28 _Pnext, 32 _IGnext, 36 _IPnext, 40 _Gcount, 44 _Pcount, 48 _IGcount,
// 52 _IPcount, 56 locale; basic_filebuf then keeps 60 _Set_eback, 64 _Set_egptr, 68 _Pcvt, 72 _Mychar, 74 _Wrotesome,
// 76 _State, 80 _Closef, 84 _Myfile.
internal static unsafe partial class Module1
{
    /// <summary>The initial conversion state (_Stinit), a zero mbstate.</summary>
    internal static int InitialConversionState;

    /// <summary>eback(): the start of the get area.</summary>
    internal static char* ReadAreaStart(std.StringBase* buffer) => (char*)*(int*)*(int*)((byte*)buffer + 16);

    /// <summary>egptr(): the end of the get area, the next character plus the characters left.</summary>
    internal static char* ReadAreaEnd(std.StringBase* buffer) =>
        (char*)(*(int*)*(int*)((byte*)buffer + 32) + *(int*)*(int*)((byte*)buffer + 48) * 2);

    /// <summary>setg(first, next, last): sets the get area.</summary>
    internal static void SetReadArea(std.StringBase* buffer, char* first, char* next, char* last)
    {
        *(int*)*(int*)((byte*)buffer + 16) = (int)first;
        *(int*)*(int*)((byte*)buffer + 32) = (int)next;
        *(int*)*(int*)((byte*)buffer + 48) = (int)(last - next);
    }

    /// <summary>_Init(): the area pointers point at the buffer's own fields, and both areas are empty.</summary>
    internal static void InitStreamBuffer(std.StringBase* buffer)
    {
        byte* b = (byte*)buffer;
        *(int*)(b + 16) = (int)(b + 8);
        *(int*)(b + 20) = (int)(b + 12);
        *(int*)(b + 32) = (int)(b + 24);
        *(int*)(b + 36) = (int)(b + 28);
        *(int*)(b + 48) = (int)(b + 40);
        *(int*)(b + 52) = (int)(b + 44);
        // setp(0, 0) and setg(0, 0, 0).
        *(int*)(b + 8) = 0;
        *(int*)(b + 12) = 0;
        *(int*)(b + 24) = 0;
        *(int*)(b + 28) = 0;
        *(int*)(b + 40) = 0;
        *(int*)(b + 44) = 0;
    }

    /// <summary>
    /// _Endwrite(): puts the shift back to the initial conversion state before the file closes. Without a conversion
    /// facet, or with nothing written, there is nothing to put; the facets here are stateless, so their unshift has
    /// nothing to write either. True when the stream is left in the initial state.
    /// </summary>
    internal static bool EndWrite(std.StreamBase* buffer)
    {
        if (*(int*)((byte*)buffer + 68) == 0 || *(byte*)((byte*)buffer + 74) == 0)
        {
            return true;
        }
        *(byte*)((byte*)buffer + 74) = 0;
        return true;
    }
}
