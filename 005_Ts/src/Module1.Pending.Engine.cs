// Functions still to be written (skeleton); each one moves to its own file once it does its work.
using System;

internal unsafe partial class Module1
{
    internal static int uys(ATL.AccessorBase* p0, int p1, bool p2) => throw new NotImplementedException("uys");
    internal static int uyt(ATL.AccessorBase* p0) => throw new NotImplementedException("uyt");
    internal static int uyu(ATL.AccessorBase* p0) => throw new NotImplementedException("uyu");
    internal static int uyv(ATL.AccessorBase* p0, int p1, int p2, int p3) => throw new NotImplementedException("uyv");
}
