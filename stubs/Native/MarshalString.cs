// Outside code: the C++/CLI marshalling of System::String to and from std::wstring (msclr marshal_as) and the
// std::vector<std::wstring> members that the vehicle library's native code calls, in the layouts the native
// routines read: a wide string takes 28 bytes (characters inline at 0 while the capacity at 20 is below 8, else a
// heap block whose address is at 0; the length in characters at 16); a vector keeps begin, end and capacity end at
// 0, 4 and 8.
using System;

internal static unsafe partial class Module1
{
    /// <summary>Builds a wide string holding text in the raw 28 bytes at target.</summary>
    internal static std.StdString* marshal_as(string text, std.StdString* target)
    {
        int length = text.Length;
        char* data = (char*)target;
        int capacity = 7;
        if (length > 7)
        {
            capacity = length | 7;
            data = (char*)@new((capacity + 1) * 2);
            *(int*)target = (int)data;
        }
        for (int i = 0; i < length; i++) data[i] = text[i];
        data[length] = '\0';
        *(int*)((byte*)target + 16) = length;
        *(int*)((byte*)target + 20) = capacity;
        return target;
    }

    /// <summary>The text of a wide string.</summary>
    internal static string marshal_as(std.StdString* text) => StdWideString.ToManaged(text);

    /// <summary>A new wide string on the native heap holding text; release it with DeleteStdString.</summary>
    internal static std.StdString* NewStdString(string text) => marshal_as(text, (std.StdString*)@new(28));

    internal static void DeleteStdString(std.StdString* text)
    {
        DestroyString(null, text);
        delete(text);
    }

    /// <summary>vector::push_back of a copy of text.</summary>
    internal static void PushBackString(std.TStringVector* vector, string text)
    {
        int* fields = (int*)vector;
        // The strings move to a larger block as they stand (an inline text moves with its bytes, a heap one keeps its block).
        ReserveElements(vector, 1, 28, (first, last, dest) => (int)memmove((void*)dest, (void*)first, (uint)(last - first)), null);
        marshal_as(text, (std.StdString*)fields[1]);
        fields[1] += 28;
    }

    /// <summary>The vector's destructor: releases each string and the element block, leaving an empty vector.</summary>
    internal static void ReleaseStringVector(std.TStringVector* vector)
    {
        int* fields = (int*)vector;
        if (fields[0] != 0)
        {
            DestroyStrings(null, (std.StdString*)fields[0], (std.StdString*)fields[1]);
            delete(fields[0]);
        }
        fields[0] = 0;
        fields[1] = 0;
        fields[2] = 0;
    }
}
