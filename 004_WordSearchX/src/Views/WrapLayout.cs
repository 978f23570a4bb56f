/*
 * Lays children out in wrapped rows. A single Arrange pass measures when called without a callback
 * and places when given one, so the reported size and the positions used follow the same rules.
 * Hidden children take no space, and each child is measured without constraints, at its own
 * requested size.
 */
using System;
using Xamarin.Forms;

namespace WordSearch.X.Views
{
    /// <summary>
    /// Places its children left to right in rows, starting a new row when the width is used up.
    /// </summary>
    public class WrapLayout : Layout<View>
    {
        private const double Spacing = 8;

        protected override SizeRequest OnMeasure(double widthConstraint, double heightConstraint)
        {
            var size = Arrange(widthConstraint, null);
            return new SizeRequest(size);
        }

        protected override void LayoutChildren(double x, double y, double width, double height)
        {
            Arrange(width, (child, bounds) =>
                LayoutChildIntoBoundingRegion(child, new Rectangle(x + bounds.X, y + bounds.Y, bounds.Width, bounds.Height)));
        }

        /// <summary>Walks the visible children row by row; returns the size they take.</summary>
        private Size Arrange(double width, Action<View, Rectangle> place)
        {
            double rowX = 0, rowY = 0, rowHeight = 0, usedWidth = 0;
            foreach (var child in Children)
            {
                if (!child.IsVisible)
                {
                    continue;
                }

                var request = child.Measure(double.PositiveInfinity, double.PositiveInfinity).Request;
                // A child wider than the row still goes alone on a row, since rowX > 0 is false at
                // a row start. For example, with width 100 and children 60 and 50: the first ends
                // at rowX 68, and 68 + 50 > 100, so the second wraps.
                if (rowX > 0 && rowX + request.Width > width)
                {
                    rowY += rowHeight + Spacing;
                    rowX = 0;
                    rowHeight = 0;
                }

                place?.Invoke(child, new Rectangle(rowX, rowY, request.Width, request.Height));
                rowX += request.Width + Spacing;
                rowHeight = Math.Max(rowHeight, request.Height);
                // Subtracting Spacing drops the gap after the last child, so usedWidth is the
                // right edge of the widest row.
                usedWidth = Math.Max(usedWidth, rowX - Spacing);
            }

            return new Size(usedWidth, rowY + rowHeight);
        }
    }
}
