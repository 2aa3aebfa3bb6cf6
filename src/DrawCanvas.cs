// WPF: the drawing blocks of the vehicle dialogs handed to their canvases as shapes (Module1.BlockShapes).
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;

internal static unsafe class DrawCanvas
{
    internal static double Width(Canvas canvas)
    {
        return canvas.Width;
    }

    internal static double Height(Canvas canvas)
    {
        return canvas.Height;
    }

    /// <summary>The block's labels go to the text canvas, its lines, outlines and circles to the geometry canvas.</summary>
    internal static void Fill(Canvas geometry, Canvas text, CGrElementBlock* block)
    {
        foreach (CanvasShape shape in Module1.BlockShapes(block))
        {
            // The colour is packed with red in the low byte, green next and blue above it:
            // 0x0000FF gives pure red, 0xFF0000 pure blue.
            Brush brush = new SolidColorBrush(Color.FromRgb((byte)shape.Color, (byte)(shape.Color >> 8), (byte)(shape.Color >> 16)));
            if (shape.Type == CGrElement.ElementType.Text)
            {
                text.Children.Add(Label(shape, brush));
            }
            else
            {
                geometry.Children.Add(Figure(shape, brush));
            }
        }
    }

    private static UIElement Figure(CanvasShape shape, Brush brush)
    {
        if (shape.Type == CGrElement.ElementType.grCircle)
        {
            // A circle's first two numbers are its centre and Size is its radius: centre (10, 20)
            // with size 5 gives a 10 by 10 ellipse whose top-left is at (5, 15).
            Ellipse circle = new Ellipse { Width = 2 * shape.Size, Height = 2 * shape.Size, Stroke = brush };
            Canvas.SetLeft(circle, shape.Points[0] - shape.Size);
            Canvas.SetTop(circle, shape.Points[1] - shape.Size);
            return circle;
        }
        PointCollection points = new PointCollection();
        // Points hold x, y pairs one after another, so (0, 0, 4, 0, 4, 3) makes three points.
        for (int i = 0; i < shape.Points.Length; i += 2)
        {
            points.Add(new Point(shape.Points[i], shape.Points[i + 1]));
        }
        if (shape.Type == CGrElement.ElementType.grPolyline)
        {
            return new Polygon { Points = points, Stroke = brush };
        }
        return new Polyline { Points = points, Stroke = brush };
    }

    /// <summary>The label centred on its point.</summary>
    private static UIElement Label(CanvasShape shape, Brush brush)
    {
        TextBlock label = new TextBlock { Text = shape.Text, FontSize = shape.Size, Foreground = brush };
        // Measuring with unbounded space gives the text's natural size before layout, which the
        // centring below needs; half of it is taken off the point in each direction.
        label.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
        Canvas.SetLeft(label, shape.Points[0] - label.DesiredSize.Width / 2);
        Canvas.SetTop(label, shape.Points[1] - label.DesiredSize.Height / 2);
        return label;
    }
}
