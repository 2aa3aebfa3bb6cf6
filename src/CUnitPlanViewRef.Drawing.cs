using System;

public unsafe partial class CUnitPlanViewRef
{
    public CUnitPlanViewRef(System.Windows.Controls.Canvas pGeomView, System.Windows.Controls.Canvas pTextView)
    {
        m_pGeomView = pGeomView;
        m_pTextView = pTextView;
    }

    /// <summary>Reads the current vehicle.</summary>
    public void Init()
    {
        ReleaseNative();
        m_pVehicleData = Module1.LoadCurrentVehicle();
    }

    /// <summary>
    /// The unit (0 the first) fitted to the geometry canvas and, with dimHighlight set, the dimension that the context
    /// highlights with its value in the unit code; a unit the vehicle lacks draws nothing.
    /// </summary>
    public void GenerateUnit(int unit, int unitCode, bool dimHighlight, CDrawContextRef context)
    {
        ReleaseBlock();
        m_pUnitBlock = Module1.GenerateUnitBlock(m_pVehicleData, unit, unitCode, dimHighlight, context.NativeContext);
        Module1.FitBlock(m_pUnitBlock, DrawCanvas.Width(m_pGeomView), DrawCanvas.Height(m_pGeomView));
    }

    /// <summary>Adds the unit that GenerateUnit made to the canvases.</summary>
    public void Draw()
    {
        DrawCanvas.Fill(m_pGeomView, m_pTextView, m_pUnitBlock);
    }

    private void ReleaseBlock()
    {
        if (m_pUnitBlock != null)
        {
            Module1.ReleaseGrElement((CGrElement*)m_pUnitBlock);
            m_pUnitBlock = null;
        }
    }

    private void ReleaseNative()
    {
        ReleaseBlock();
        if (m_pVehicleData != null)
        {
            Module1.ReleaseVehicle(m_pVehicleData);
            m_pVehicleData = null;
        }
    }
}
