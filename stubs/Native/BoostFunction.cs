// Stand-in for the boost::function pieces that the native routines call (the call operator and the destructor) and
// for the std::exception destructor that boost::bad_function_call ends in. A boost::function here keeps, in its first
// word where the library keeps its manager table, a GCHandle (as an int) of the managed delegate it calls; 0 means
// empty, which is what the callers test before calling. std::exception keeps its message pointer at 4 and, at 8,
// whether it owns that message.
using System;
using System.Runtime.InteropServices;

/// <summary>The target of an event handler function: boost::function&lt;int (CTsEvent*)&gt;.</summary>
internal unsafe delegate int TsEventFunction(CTsEvent* pEvent);

internal static unsafe partial class Module1
{
    /// <summary>boost::function1&lt;int, CTsEvent*&gt;::operator(): calling an empty function throws bad_function_call.</summary>
    internal static int CallEventFunction(boost.function1* p0, CTsEvent* p1)
    {
        if (*(int*)p0 == 0) throw new InvalidOperationException("call to empty boost::function");
        var target = (TsEventFunction)GCHandle.FromIntPtr((IntPtr)(*(int*)p0)).Target;
        return target(p1);
    }

    /// <summary>~function: releases the target and leaves the function empty.</summary>
    internal static void DestroyFunction(boost.function* p0)
    {
        if (*(int*)p0 != 0) GCHandle.FromIntPtr((IntPtr)(*(int*)p0)).Free();
        *(int*)p0 = 0;
    }

    /// <summary>~exception: frees the message when the exception owns it.</summary>
    internal static void DestroyException(std.exception* p0)
    {
        if (*(int*)((byte*)p0 + 8) != 0) free((char*)*(int*)((byte*)p0 + 4));
        *(int*)((byte*)p0 + 4) = 0;
        *(int*)((byte*)p0 + 8) = 0;
    }
}
