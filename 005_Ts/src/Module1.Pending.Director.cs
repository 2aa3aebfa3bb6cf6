// Functions still to be written (skeleton); each one moves to its own file once it does its work.
using System;

internal unsafe partial class Module1
{
    internal static void aaag() => throw new NotImplementedException("aaag");
    internal static void aaaq(CTsCommandManager* p0) => throw new NotImplementedException("aaaq");
    internal static CGrElementBlock* aagl(CGrElementBlock* p0, CGrElementBlock* p1) => throw new NotImplementedException("aagl");
    internal static void* aagp(CGrElementBlock* p0) => throw new NotImplementedException("aagp");
    internal static void aahv() => throw new NotImplementedException("aahv");
    internal static void xjd(CDrawProfile* p0) => throw new NotImplementedException("xjd");
    internal static int xje(CDrawProfile* p0) => throw new NotImplementedException("xje");
    internal static void xjf(CDrawProfile* p0) => throw new NotImplementedException("xjf");
    internal static void xmh(CDrawProfileTable* p0) => throw new NotImplementedException("xmh");
}
