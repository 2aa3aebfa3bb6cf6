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

