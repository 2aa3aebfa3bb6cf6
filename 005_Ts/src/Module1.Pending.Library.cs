// Members still to be written (skeleton).
using System;
using System.Collections.Generic;

namespace AtRevitGuiNative
{
    public unsafe partial struct CAtRevitGuiView
    {
        public static CAtRevitGuiView* Create(AtRevitGuiWrapper.CAtRevitGuiViewRef view) => throw new NotImplementedException("CAtRevitGuiView.Create");
    }
}

namespace AtRevitGuiWrapper
{
    public unsafe partial class CAtRevitGuiViewRef
    {
        private void ReleaseNative() => throw new NotImplementedException("ReleaseNative");
    }
}

internal unsafe partial class Module1
{
    internal static void ysa(CAtRevitGuiModel* p0, std.StdString* p1) => throw new NotImplementedException("ysa");
    internal static void ysb(CAtRevitGuiModel* p0, std.StdString* p1) => throw new NotImplementedException("ysb");
    internal static bool ysi(CAtRevitGuiModel* p0, std.StdString* p1, std.StdString* p2, Ts.Engine.CAssembly* p3) => throw new NotImplementedException("ysi");
    internal static bool ysj(CAtRevitGuiModel* p0, std.StdString* p1, std.StdString* p2, int* p3, Ts.Vehicle.CAsmUnitDrawDetails* p4) => throw new NotImplementedException("ysj");
    internal static void zhu(CAtRevitGuiPresenter* p0, std.StdString* p1) => throw new NotImplementedException("zhu");
    internal static void zhv(CAtRevitGuiPresenter* p0, int* p1, int* p2) => throw new NotImplementedException("zhv");
    internal static void zhw(CAtRevitGuiPresenter* p0) => throw new NotImplementedException("zhw");
    internal static void zhx(CAtRevitGuiPresenter* p0) => throw new NotImplementedException("zhx");
    internal static void zhy(CAtRevitGuiPresenter* p0) => throw new NotImplementedException("zhy");
    internal static void zhz(CAtRevitGuiPresenter* p0) => throw new NotImplementedException("zhz");
    internal static void zia(CAtRevitGuiPresenter* p0) => throw new NotImplementedException("zia");
    internal static void zib(CAtRevitGuiPresenter* p0) => throw new NotImplementedException("zib");
    internal static void zif(CAtRevitGuiPresenter* p0, std.StdString* p1, std.StdString* p2, Ts.Math.enumLengthUnitsType* p3) => throw new NotImplementedException("zif");
    internal static void zig(CAtRevitGuiPresenter* p0, int* p1, int* p2, bool p3, CAtRevitDrawContext* p4) => throw new NotImplementedException("zig");
    internal static void zii(CAtRevitGuiPresenter* p0, std.StdString* p1, std.StdString* p2, std.StdString* p3) => throw new NotImplementedException("zii");
    internal static void zij(CAtRevitGuiPresenter* p0, std.StdString* p1, std.StdString* p2) => throw new NotImplementedException("zij");
}
