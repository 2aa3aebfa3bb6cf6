// Members still to be written (skeleton).
using System;
using System.Collections.Generic;

namespace Ts
{
    public partial class CErrMsgCli
    {
        public unsafe CErrMsgCli(std.StdString* msg, std.StdString* programName, CErrMsg.ErrType type) => throw new NotImplementedException("CErrMsgCli");
    }
}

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
    internal static CTsElement* GetCircleElement(CGrCircle* e) => throw new NotImplementedException("GetCircleElement");
    internal static CTsElement* GetLineElement(CGrLine* e) => throw new NotImplementedException("GetLineElement");
    internal static CTsElement* GetPolylineElement(CGrPolyline* e) => throw new NotImplementedException("GetPolylineElement");
}
