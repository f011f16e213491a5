/*
 * Attaches a double property to a ProgressBar; each change to it starts a 600 ms animation of the
 * bar's Value from the old setting to the new one.
 */
using System;

namespace Alvavex.UI
{
    public class ProgressBarSmoother
    {
        /// <summary>
        /// Defaults to 0.0, so the first animation starts from zero; Changing runs on every change
        /// of this property.
        /// </summary>
        public static readonly System.Windows.DependencyProperty SmoothValueProperty = System.Windows.DependencyProperty.RegisterAttached(
            ala.bat.XX(), typeof(double), typeof(ProgressBarSmoother), new System.Windows.PropertyMetadata(0.0, Changing));

        private static void Changing(System.Windows.DependencyObject d, System.Windows.DependencyPropertyChangedEventArgs e)
        {
            // Compose layers this animation onto any one still running instead of replacing it.
            System.Windows.Media.Animation.DoubleAnimation animation = new System.Windows.Media.Animation.DoubleAnimation(
                (double)e.OldValue, (double)e.NewValue, new TimeSpan(0, 0, 0, 0, 600));
            ((d as System.Windows.Controls.ProgressBar))
                .BeginAnimation(System.Windows.Controls.Primitives.RangeBase.ValueProperty,
                    animation, System.Windows.Media.Animation.HandoffBehavior.Compose);
        }

        public static double GetSmoothValue(System.Windows.DependencyObject obj)
        {
            return (double)obj.GetValue(SmoothValueProperty);
        }

        public static void SetSmoothValue(System.Windows.DependencyObject obj, double value)
        {
            // Setting this rather than Value is what triggers the animation.
            obj.SetValue(SmoothValueProperty, value);
        }
    }
}
