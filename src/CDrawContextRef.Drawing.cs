using System;

public unsafe partial class CDrawContextRef
{
    /// <summary>
    /// A draw context of the vehicle details window's own: the active document's unit, no view, and no dimension
    /// highlighted until CAtRevitGuiViewRef.GetDrawContext sets one.
    /// </summary>
    public CDrawContextRef()
    {
        m_pDrawContext = CAtRevitDrawContext.CreateDialogContext();
    }

    internal CAtRevitDrawContext* NativeContext
    {
        get { return m_pDrawContext; }
    }

    protected virtual void Dispose(bool disposing)
    {
        // The native context is released only on an explicit Dispose, never from a finalizer.
        if (disposing && m_pDrawContext != null)
        {
            CAtRevitDrawContext.ReleaseDialogContext(m_pDrawContext);
            m_pDrawContext = null;
        }
    }
}
