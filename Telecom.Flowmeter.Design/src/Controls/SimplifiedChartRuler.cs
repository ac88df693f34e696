/*
 * Draws a ruler background: the control's rectangle, filled with Background and outlined in
 * BorderBrush, split into four equal columns by three vertical lines.
 */
namespace Telecom.Flowmeter.Design.Controls
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;

    internal class SimplifiedChartRuler : Control
    { 
        #region Методы

        protected override void OnRender(DrawingContext drawingContext)
        {
            base.OnRender(drawingContext);

            // For a 200-wide control the lines fall at 50, 100 and 150.
            double scaleX = RenderSize.Width / 4;

            drawingContext.DrawRectangle(Background, new Pen(BorderBrush,1), new Rect(RenderSize));

            for (int i = 1; i <= 3; i++)
            {
                drawingContext.DrawLine(new Pen(BorderBrush,1), new Point(scaleX * i, 0), new Point(scaleX * i, RenderSize.Height));
            }
        }

        #endregion
    }
}
