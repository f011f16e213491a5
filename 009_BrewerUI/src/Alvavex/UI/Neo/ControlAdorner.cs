/*
 * Hosts one Control as the only visual child of an adorner, layering that control over the adorned
 * element. The content is measured against the adorner's constraint, then arranged to fill the
 * whole final size from the origin.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace Alvavex.UI.Neo
{
    public class ControlAdorner : Adorner
    {
        private VisualCollection Visuals;
        private Control Content;

        public ControlAdorner(UIElement AdornedElement, Control Content) : base(AdornedElement)
        {
            if (DesignerProperties.GetIsInDesignMode(this))
                return;

            Visuals = new VisualCollection(this);

            this.Content = Content;
            Visuals.Add(Content);
        }

        /// <summary>
        /// Reports exactly one child, or none in the designer, and GetVisualChild accepts only index 0.
        /// </summary>
        protected override int VisualChildrenCount => Visuals == null ? 0 : 1;
        protected override Visual GetVisualChild(int Index)
        {
            if (Index != 0)
                throw new ArgumentOutOfRangeException();
            return Visuals[0];
        }

        protected override Size MeasureOverride(Size Constraint)
        {
            if (Content == null)
                return new Size();
            Content.Measure(Constraint);
            return Content.DesiredSize;
        }

        protected override Size ArrangeOverride(Size FinalSize)
        {
            if (Content == null)
                return FinalSize;
            Content.Arrange(new Rect(new Point(0d, 0d), FinalSize));
            // Returns the content's size after this Arrange, which can differ from FinalSize if
            // the content limits its own size.
            return new Size(Content.ActualWidth, Content.ActualHeight);
        }
    }
}
