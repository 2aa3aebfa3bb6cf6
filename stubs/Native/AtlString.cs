// Stand-in for the ATL/MFC wide string (CStringW) members that the graphics routines call: assign, length and the
// two comparisons. The 32-bit layout: the string object is one word pointing at its characters; a 16-byte header
// stands before them (string manager at -16, length at -12, allocated length at -8, reference count at -4).
using System;

internal static unsafe class AtlStringData
{
    /// <summary>A new character block holding the length characters from source, with its header.</summary>
    internal static char* Allocate(char* source, int length)
    {
        byte* block = (byte*)Module1.@new((uint)(16 + (length + 1) * 2));
        *(int*)(block + 4) = length;
        *(int*)(block + 8) = length;
        *(int*)(block + 12) = 1;
        char* chars = (char*)(block + 16);
        if (length != 0) Buffer.MemoryCopy(source, chars, length * 2, length * 2);
        chars[length] = '\0';
        return chars;
    }

    /// <summary>Drops one reference to the characters; the last one frees the block.</summary>
    internal static void Release(char* chars)
    {
        if (chars == null) return;
        int* references = (int*)((byte*)chars - 4);
        if (--*references <= 0) Module1.delete((byte*)chars - 16);
    }

    internal static int Length(char* text)
    {
        int length = 0;
        while (text[length] != '\0') length++;
        return length;
    }

    /// <summary>Makes an empty string in the slot.</summary>
    internal static void Construct(CStringW* s) => *(int*)s = (int)Allocate(null, 0);

    /// <summary>Makes the slot a string of its own holding the same characters as source.</summary>
    internal static void ConstructCopy(CStringW* s, CStringW* source)
    {
        char* chars = (char*)*(int*)source;
        *(int*)s = (int)Allocate(chars, *(int*)((byte*)chars - 12));
    }
}

internal static unsafe partial class Module1
{
    // CStringW::operator=(const wchar_t*)
    internal static void AssignCString(CStringW* s, char* text)
    {
        char* old = (char*)*(int*)s;
        *(int*)s = (int)AtlStringData.Allocate(text, text == null ? 0 : AtlStringData.Length(text));
        AtlStringData.Release(old);
    }

    // CStringW::operator=(const CStringW&)
    internal static void AssignCString(CStringW* s, CStringW* source) => AssignCString(s, (char*)*(int*)source);

    // CStringW::GetLength
    internal static int GetCStringLength(NativeCString* s) => *(int*)((byte*)*(int*)s - 12);

    // CStringW::Compare: ordinal, negative, zero or positive.
    internal static int CompareCString(CStringW* s, char* text) => string.CompareOrdinal(new string((char*)*(int*)s), new string(text));

    // CStringW::CompareNoCase, and the same comparison on two plain strings.
    internal static int CompareNoCase(CStringW* s, char* text) => CompareNoCase((char*)*(int*)s, text);

    internal static int CompareNoCase(char* left, char* right) => string.Compare(new string(left), new string(right), StringComparison.OrdinalIgnoreCase);
}
