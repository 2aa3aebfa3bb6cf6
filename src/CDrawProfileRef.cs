/// <summary>
/// Stores the geometry and text canvases for profile drawing and draws the current vehicle's profile on them.
/// </summary>
public unsafe class CDrawProfileRef
{
    private System.Windows.Controls.Canvas m_pGeomCanvas;
    private System.Windows.Controls.Canvas m_pTextCanvas;

    public CDrawProfileRef(System.Windows.Controls.Canvas pGeomCanvas, System.Windows.Controls.Canvas pTextCanvas)
    {
        m_pGeomCanvas = pGeomCanvas;
        m_pTextCanvas = pTextCanvas;
    }

    /// <summary>
    /// The current vehicle as the vehicle dialog previews it: its plan outline, axles, tyres and connectors on the
    /// geometry canvas and its overall length and width on the text canvas, fitted to the canvases.
    /// </summary>
    public void Draw()
    {
        Ts.Vehicle.CAsm* vehicle = Module1.LoadCurrentVehicle();
        CGrElementBlock* profile = Module1.GenerateProfileBlock(vehicle);
        Module1.FitBlock(profile, DrawCanvas.Width(m_pGeomCanvas), DrawCanvas.Height(m_pGeomCanvas));
        DrawCanvas.Fill(m_pGeomCanvas, m_pTextCanvas, profile);
        Module1.ReleaseGrElement((CGrElement*)profile);
        Module1.ReleaseVehicle(vehicle);
    }
}
