/*
 * User control exposing a bindable HintBoxText dependency property, which defaults to "Not set"
 * and is available to the control's XAML.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace Alvavex.UI
{
    /// <summary>
    /// Interaction logic for CustomHintBox.xaml
    /// </summary>
    public partial class CustomHintBox : UserControl
    {
        /// <summary>
        /// Registered as HintBoxText so bindings and styles can target it, and the CLR property
        /// below only wraps GetValue and SetValue.
        /// </summary>
        public static readonly DependencyProperty HintBoxTextProperty =
            DependencyProperty.Register("HintBoxText", typeof(String), typeof(CustomHintBox), new PropertyMetadata("Not set"));

        [System.ComponentModel.Bindable(true)]
        public String HintBoxText
        {
            get { return (String)GetValue(HintBoxTextProperty); }
            set { SetValue(HintBoxTextProperty, value); }
        }

        public CustomHintBox()
        {
            InitializeComponent();
        }
    }
}
