using System;

public unsafe partial class CPlanViewRef
{
    public CPlanViewRef(System.Windows.Controls.Canvas pGeomView, System.Windows.Controls.Canvas pTextView)
    {
        m_pGeomView = pGeomView;
        m_pTextView = pTextView;
    }

    /// <summary>Reads the current vehicle; no unit is hovered and the first one is selected, as the details window starts.</summary>
    public void Init()
    {
        ReleaseNative();
        m_pVehicleData = Module1.LoadCurrentVehicle();
        m_hoveredUnit = -1;
        m_selectedUnit = 0;
    }

    /// <summary>
    /// The vehicle, straight or articulated, fitted to the geometry canvas; the unit drawn under the canvas x pos
    /// becomes the hovered one (-1 for none), and the selected and hovered units take their colours.
    /// </summary>
    public void GenerateVehicle(double pos, bool articulate)
    {
        ReleaseBlock();
        m_pVehicleBlock = Module1.GenerateVehicleBlock(m_pVehicleData, articulate);
        Module1.FitBlock(m_pVehicleBlock, DrawCanvas.Width(m_pGeomView), DrawCanvas.Height(m_pGeomView));
        m_hoveredUnit = Module1.FindUnitAt(m_pVehicleBlock, pos);
        Module1.ColorUnits(m_pVehicleBlock, m_hoveredUnit, m_selectedUnit);
    }

    /// <summary>Adds the vehicle that GenerateVehicle made to the canvases.</summary>
    public void Draw()
    {
        DrawCanvas.Fill(m_pGeomView, m_pTextView, m_pVehicleBlock);
    }

    private void ReleaseBlock()
    {
        if (m_pVehicleBlock != null)
        {
            Module1.ReleaseGrElement((CGrElement*)m_pVehicleBlock);
            m_pVehicleBlock = null;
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
