/*
 * Holds a native draw-context pointer and exposes IDisposable disposal for it.
 */
using System;

public unsafe partial class CDrawContextRef : IDisposable
{
    private CAtRevitDrawContext* m_pDrawContext;

    #region IDisposable Members

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    #endregion
}
