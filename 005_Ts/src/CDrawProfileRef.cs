/// <summary>
/// Only stores the geometry and text canvases for profile drawing.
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
}
