// Members still to be written (skeleton).
using System;
using System.Collections.Generic;

internal unsafe partial class Module1
{
    internal static void zhu(CAtRevitGuiPresenter* p0, std.StdString* p1) => throw new NotImplementedException("zhu");
    internal static void zhv(CAtRevitGuiPresenter* p0, int* p1, int* p2) => throw new NotImplementedException("zhv");
    internal static void zig(CAtRevitGuiPresenter* p0, int* p1, int* p2, bool p3, CAtRevitDrawContext* p4) => throw new NotImplementedException("zig");
    internal static void zij(CAtRevitGuiPresenter* p0, std.StdString* p1, std.StdString* p2) => throw new NotImplementedException("zij");
}
