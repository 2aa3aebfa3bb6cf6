using System;
using System.Linq;

public unsafe partial class CUnitPlanViewRef : IDisposable
{
    /// <summary>
    /// Managed canvases that receive the drawing of a single vehicle unit.
    /// </summary>
    private System.Windows.Controls.Canvas m_pGeomView;
    private System.Windows.Controls.Canvas m_pTextView;
    private CGrElementBlock* m_pUnitBlock;
    private Ts.Vehicle.CAsm* m_pVehicleData;

	// Dispose(bool disposing) executes in two distinct scenarios.
	// If disposing equals true, the method has been called directly
	// or indirectly by a user's code. Managed and unmanaged resources
	// can be disposed.
	// If disposing equals false, the method has been called by the
	// runtime from inside the finalizer and you should not reference
	// other objects. Only unmanaged resources can be disposed.
	protected virtual void Dispose(bool disposing)
	{
		// Native blocks are released only on an explicit Dispose, never from a finalizer.
		if (disposing)
			ReleaseNative();
	}

    #region IDisposable Members

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    #endregion
}
