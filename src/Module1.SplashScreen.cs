using System;
using System.Runtime.InteropServices;

internal static unsafe partial class Module1
{
    /// <summary>
    /// Points the application's splash handle (a GCHandle slot of its native state, stored as an
    /// int) at the splash screen; the slot's handle is allocated with that state.
    /// </summary>
    internal static SplashScreenHandle* SetSplashScreen(SplashScreenHandle* e, Ts.CSplashScreenInferace t)
    {
        GCHandle handle = (GCHandle)new IntPtr(*(int*)e);
        handle.Target = t;
        return e;
    }
}
