using System;
using System.Runtime.InteropServices;

/// <summary>
/// The security core: one native instance that keeps the view factory through which the presenter
/// opens every dialog (a GCHandle, stored as an int).
/// </summary>
public unsafe partial struct CCore
{
    private static CCore* s_instance;

    private int m_viewFactory;

    public static CCore* getInstance()
    {
        if (s_instance == null)
            s_instance = (CCore*)Module1.@new(sizeof(CCore));
        return s_instance;
    }

    /// <summary>A factory registered later replaces the one before it.</summary>
    public void setViewFactory(Ts.Security.CRevitViewFactoryRef viewFactory)
    {
        if (m_viewFactory != 0)
            GCHandle.FromIntPtr((IntPtr)m_viewFactory).Free();
        m_viewFactory = (int)GCHandle.ToIntPtr(GCHandle.Alloc(viewFactory));
    }

    public Ts.Security.CRevitViewFactoryRef getViewFactory()
    {
        if (m_viewFactory == 0)
            return null;
        return (Ts.Security.CRevitViewFactoryRef)GCHandle.FromIntPtr((IntPtr)m_viewFactory).Target;
    }
}
