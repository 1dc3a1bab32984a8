/*
 * Draws an error box over the adorned element: a pale filled rectangle with a brown outline, with
 * the error text inside it.
 */
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Documents;

namespace RenvoLix.View_Controller.SignupWizard
{
    // Define an adorner for marking UI element with warning error message
    public class SimpleAdorner : Adorner
    {
        private string _ErrorDescription;

        public SimpleAdorner(UIElement adornedElement, string error)
            : base(adornedElement)
        {
            _ErrorDescription = error;
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            // The rectangle sits at 15,5 and is always 220 wide, taking only its height from the
            // element. The text is neither wrapped nor used to size the box.
            Rect adornedElementRect = new Rect(15, 5, 220, this.AdornedElement.RenderSize.Height);

            // Some arbitrary drawing implements.
            SolidColorBrush renderBrush = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 222, 209, 209));
            Pen renderPen = new Pen(new SolidColorBrush(System.Windows.Media.Colors.Brown), 1);

            drawingContext.DrawRectangle(renderBrush, renderPen, adornedElementRect);

            // The text starts 3 units right of and 3 units below the rectangle's corner, in 9-unit
            // Arial with a fixed en-US culture.
            drawingContext.DrawText(new FormattedText(_ErrorDescription,
                CultureInfo.GetCultureInfo("en-us"),
                FlowDirection.LeftToRight,
                new Typeface("Arial"),
                9, Brushes.Black), new Point(18, 8));
        }
    }
}
