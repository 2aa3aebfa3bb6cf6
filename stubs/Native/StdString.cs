// Stand-in for the C++ standard library's std::wstring members that the native routines call (the release build of
// the 32-bit library, in the layout the callers read): 28 bytes, the characters inline in the first 16 bytes while the
// capacity is below 8, else the address of a heap block at 0; the length at 16, the capacity at 20, the allocator at
// 24. The text always ends with a zero character.
using System;

/// <summary>The string's internals (_Myptr, _Copy, _Tidy, _Eos; _Grow is Module1.GrowString).</summary>
internal static unsafe class StdWideString
{
    internal const uint InlineCapacity = 7;

    internal static char* Data(std.StdString* s) =>
        8u <= *(uint*)((byte*)s + 20) ? (char*)*(int*)s : (char*)s;

    internal static uint Length(std.StdString* s) => *(uint*)((byte*)s + 16);

    internal static uint Capacity(std.StdString* s) => *(uint*)((byte*)s + 20);

    /// <summary>Sets the length and writes the terminating zero.</summary>
    internal static void SetLength(std.StdString* s, uint length)
    {
        *(uint*)((byte*)s + 16) = length;
        Data(s)[length] = '\0';
    }

    /// <summary>Frees a heap block and returns to the inline form holding the first keep characters.</summary>
    internal static void Tidy(std.StdString* s, uint keep)
    {
        if (8u <= Capacity(s))
        {
            char* block = (char*)*(int*)s;
            if (keep > 0)
            {
                Buffer.MemoryCopy(block, s, 16, keep * 2);
            }
            Module1.delete(block);
        }
        *(uint*)((byte*)s + 20) = InlineCapacity;
        SetLength(s, keep);
    }

    /// <summary>
    /// Moves to a heap block of at least newSize characters (rounded up to 8n - 1, or half as much again as now),
    /// keeping the first keep characters.
    /// </summary>
    internal static void Reallocate(std.StdString* s, uint newSize, uint keep)
    {
        uint capacity = newSize | InlineCapacity;
        uint current = Capacity(s);
        if (current / 2 > capacity / 3)
        {
            capacity = current + current / 2;
        }
        char* block = (char*)Module1.@new((capacity + 1) * 2);
        if (keep > 0)
        {
            Buffer.MemoryCopy(Data(s), block, keep * 2, keep * 2);
        }
        Tidy(s, 0);
        *(int*)s = (int)block;
        *(uint*)((byte*)s + 20) = capacity;
        SetLength(s, keep);
    }

    /// <summary>The managed text of a native string.</summary>
    internal static string ToManaged(std.StdString* s) => new string(Data(s), 0, (int)Length(s));
}

internal static unsafe partial class Module1
{
    /// <summary>The string's characters (_Myptr).</summary>
    internal static char* GetStringPtr(std.StdString* text) => StdWideString.Data(text);

    internal static std.StdString* AssignString(std.StdString* text, std.StdString* right) =>
        AssignString(text, right, 0u, uint.MaxValue);

    /// <summary>
    /// assign(right, offset, count): the text becomes at most count characters of right from offset. Assigning part
    /// of the string to itself keeps that part.
    /// </summary>
    internal static std.StdString* AssignString(std.StdString* text, std.StdString* right, uint offset, uint count)
    {
        uint rightLength = StdWideString.Length(right);
        if (rightLength < offset)
        {
            throw new ArgumentOutOfRangeException(nameof(offset), "invalid string position");
        }
        uint length = rightLength - offset;
        if (count < length)
        {
            length = count;
        }
        if (text == right)
        {
            char* data = StdWideString.Data(text);
            Buffer.MemoryCopy(data + offset, data, length * 2, length * 2);
            StdWideString.SetLength(text, length);
        }
        else if (GrowString(text, length, false))
        {
            Buffer.MemoryCopy(StdWideString.Data(right) + offset, StdWideString.Data(text), length * 2, length * 2);
            StdWideString.SetLength(text, length);
        }
        return text;
    }

    internal static void SetString(std.StdString* text, std.StdString* right) => AssignString(text, right);

    internal static void SetString(std.StdString* text, std.StdString* right, uint offset, uint count) =>
        AssignString(text, right, offset, count);

    /// <summary>
    /// compare(offset, n0, ptr, count): at most n0 characters of the text from offset against count characters at ptr.
    /// Negative, zero or positive as the text part orders before, equal to or after them; a shorter equal prefix orders
    /// first.
    /// </summary>
    internal static int CompareString(std.StdString* text, uint offset, uint n0, char* ptr, uint count)
    {
        uint length = StdWideString.Length(text);
        if (length < offset)
        {
            throw new ArgumentOutOfRangeException(nameof(offset), "invalid string position");
        }
        if (length - offset < n0)
        {
            n0 = length - offset;
        }
        char* data = StdWideString.Data(text) + offset;
        uint common = n0 < count ? n0 : count;
        for (uint i = 0; i < common; i++)
        {
            if (data[i] != ptr[i])
            {
                return data[i] < ptr[i] ? -1 : 1;
            }
        }
        return n0 < count ? -1 : n0 == count ? 0 : 1;
    }
}
