using System;
using System.Linq;

public unsafe partial class CPlanViewRef : IDisposable
{
    #region ObjMembers
    private System.Windows.Controls.Canvas m_pGeomView;
    private System.Windows.Controls.Canvas m_pTextView;
    private CGrElementBlock* m_pVehicleBlock;
    /// <summary>
    /// These are plain unit indices with no range checks, so callers must keep them within the
    /// number of vehicle units.
    /// </summary>
    private int m_hoveredUnit;
    private int m_selectedUnit;
    private Ts.Vehicle.CAsm* m_pVehicleData;
    #endregion // ObjMembers

    // Accessors
    public int HoveredUnit() { return m_hoveredUnit; }
	/// <summary>
	/// Only stores the index; it redraws nothing.
	/// </summary>
	public void SetHoveredUnit (int unit)
    {
        m_hoveredUnit = unit;
    }
    public int SelectedUnit() { return m_selectedUnit; }
	public void SetSelectedUnit (int unit)
    {
        m_selectedUnit = unit;
    }

    #region IDisposable Members

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    #endregion
    // Dispose(bool disposing) executes in two distinct scenarios.
    // If disposing equals true, the method has been called directly
    // or indirectly by a user's code. Managed and unmanaged resources
    // can be disposed.
    // If disposing equals false, the method has been called by the
    // runtime from inside the finalizer and you should not reference
    // other objects. Only unmanaged resources can be disposed.
    protected virtual void Dispose(bool disposing)
    {
        // Canvases and blocks are released only on an explicit Dispose, never from a finalizer.
        if (disposing)
            ReleaseNative();
    }
}
