// Functions still to be written (skeleton); each one moves to its own file once it does its work.
using System;

internal unsafe partial class Module1
{
    internal static CDirectorPathFollowReverse* wyv(CDirectorPathFollowReverse* p0) => throw new NotImplementedException("wyv");
    internal static void xjd(CDrawProfile* p0) => throw new NotImplementedException("xjd");
    internal static int xje(CDrawProfile* p0) => throw new NotImplementedException("xje");
    internal static void xjf(CDrawProfile* p0) => throw new NotImplementedException("xjf");
    internal static void xmh(CDrawProfileTable* p0) => throw new NotImplementedException("xmh");
}
