/*
 * Registers attached properties that styles and templates can set on any UIElement: an icon glyph
 * with its font, size, angle, brush and margin, a corner radius, a description text, icon-only and
 * content-only flags, and a string-to-string translator delegate. Each property is a registration
 * plus a typed Set/Get pair that only writes the element's value or reads it back and casts it.
 * All the behaviour lies in the metadata defaults. None of these registrations asks for value
 * inheritance, so a value set on a container is not seen by its children; each element reads only
 * its own value or the default.
 */
using System;
using System.Reflection;
using System.Windows;
using System.Windows.Media;

namespace Alvavex.UI.CommonStyle
{
    /// <summary>
    /// All members are static. Each registration names this class as its owner type.
    /// </summary>
    public class GenericExtensions
    {
        // Translator
        #region TranslatorProperty

        public static readonly DependencyProperty TranslatorProperty = DependencyProperty.RegisterAttached("Translator", typeof(Func<string, string>), typeof(GenericExtensions));

        /// <summary>
        /// Translator is registered without metadata, so GetTranslator returns null until a
        /// delegate is set, and callers must check before invoking it.
        /// </summary>
        public static void SetTranslator(UIElement Element, Func<string, string> Value) =>  Element.SetValue(TranslatorProperty, Value);
        public static Func<string, string> GetTranslator(UIElement Element) => (Func<string, string>)Element.GetValue(TranslatorProperty);

        #endregion

        // Only Icon
        #region OnlyIconProperty

        public static readonly DependencyProperty OnlyIconProperty = DependencyProperty.RegisterAttached("OnlyIcon", typeof(bool), typeof(GenericExtensions), new PropertyMetadata(false));

        /// <summary>
        /// OnlyIcon defaults to false and has no change callback. It only carries the choice;
        /// nothing here reacts when it changes.
        /// </summary>
        public static void SetOnlyIcon(UIElement Element, bool Value) =>  Element.SetValue(OnlyIconProperty, Value);
        public static bool GetOnlyIcon(UIElement Element) => (bool)Element.GetValue(OnlyIconProperty);

        #endregion

        // Corner Radius
        #region CornerRadiusProperty

        public static readonly DependencyProperty CornerRadiusProperty = DependencyProperty.RegisterAttached("CornerRadius", typeof(CornerRadius), typeof(GenericExtensions), new PropertyMetadata(new CornerRadius()));

        /// <summary>
        /// The default is a CornerRadius with all four corners at 0, which gives square corners.
        /// </summary>
        public static void SetCornerRadius(UIElement Element, CornerRadius Value) =>  Element.SetValue(CornerRadiusProperty, Value);
        public static CornerRadius GetCornerRadius(UIElement Element) => (CornerRadius)Element.GetValue(CornerRadiusProperty);

        #endregion
        #region TextIconAngleProperty

        /// <summary>
        /// The default is written as 0D because a metadata default must match the property type
        /// exactly; a boxed int 0 would make registration throw.
        /// </summary>
        public static readonly DependencyProperty TextIconAngleProperty = DependencyProperty.RegisterAttached("TextIconAngle", typeof(double), typeof(GenericExtensions), new PropertyMetadata(0D));

        public static void SetTextIconAngle(UIElement Element, double Value) =>  Element.SetValue(TextIconAngleProperty, Value);
        public static double GetTextIconAngle(UIElement Element) => (double)Element.GetValue(TextIconAngleProperty);

        #endregion
        #region TextIconProperty

        /// <summary>
        /// There is no default value, so the icon text is null until set.
        /// </summary>
        public static readonly DependencyProperty TextIconProperty = DependencyProperty.RegisterAttached("TextIcon", typeof(string), typeof(GenericExtensions), new PropertyMetadata());

        public static void SetTextIcon(UIElement Element, string Value) =>  Element.SetValue(TextIconProperty, Value);
        public static string GetTextIcon(UIElement Element) => (string)Element.GetValue(TextIconProperty);

        #endregion

        #region TextIconFontProperty

        /// <summary>
        /// This default is built once, when the class is first initialised, and every element that
        /// sets no font of its own shares it. The pack URI takes the executing assembly's name at
        /// run time, so the family is looked up under that assembly's themes/generic.xaml resource
        /// location even if the assembly is renamed.
        /// </summary>
        public static readonly DependencyProperty TextIconFontProperty = DependencyProperty.RegisterAttached("TextIconFont", typeof(FontFamily), typeof(GenericExtensions), new PropertyMetadata(new FontFamily(new Uri("pack://application:,,,/" + Assembly.GetExecutingAssembly().GetName().Name + ";component/themes/generic.xaml", UriKind.Absolute), "Segoe Neo Icon")));

        public static void SetTextIconFont(UIElement Element, FontFamily Value) => Element.SetValue(TextIconFontProperty, Value);
        public static FontFamily GetTextIconFont(UIElement Element) => (FontFamily)Element.GetValue(TextIconFontProperty);

        #endregion
        #region TextIconSizeProperty

        /// <summary>
        /// Defaults to 16; the D suffix keeps the boxed default a double, as with the angle.
        /// </summary>
        public static readonly DependencyProperty TextIconSizeProperty = DependencyProperty.RegisterAttached("TextIconSize", typeof(double), typeof(GenericExtensions), new PropertyMetadata(16D));

        public static void SetTextIconSize(UIElement Element, double Value) => Element.SetValue(TextIconSizeProperty, Value);
        public static double GetTextIconSize(UIElement Element) => (double)Element.GetValue(TextIconSizeProperty);

        #endregion

        #region TextIconBrushProperty

        /// <summary>
        /// Brushes.Black is a frozen, shared brush, so every element can use this one default
        /// instance.
        /// </summary>
        public static readonly DependencyProperty TextIconBrushProperty = DependencyProperty.RegisterAttached("TextIconBrush", typeof(Brush), typeof(GenericExtensions), new PropertyMetadata(Brushes.Black));

        public static void SetTextIconBrush(UIElement Element, Brush Value) => Element.SetValue(TextIconBrushProperty, Value);
        public static Brush GetTextIconBrush(UIElement Element) => (Brush)Element.GetValue(TextIconBrushProperty);

        #endregion
        #region TextIconMarginProperty

        /// <summary>
        /// Zero on every side by default. Thickness is a struct, so each element holds its own
        /// independent value.
        /// </summary>
        public static readonly DependencyProperty TextIconMarginProperty = DependencyProperty.RegisterAttached("TextIconMargin", typeof(Thickness), typeof(GenericExtensions), new PropertyMetadata(new Thickness(0D)));

        public static void SetTextIconMargin(UIElement Element, Thickness Value) => Element.SetValue(TextIconMarginProperty, Value);
        public static Thickness GetTextIconMargin(UIElement Element) => (Thickness)Element.GetValue(TextIconMarginProperty);

        #endregion

        // Only Content
        #region OnlyContentProperty

        public static readonly DependencyProperty OnlyContentProperty = DependencyProperty.RegisterAttached("OnlyContent", typeof(bool), typeof(GenericExtensions), new PropertyMetadata(false));

        /// <summary>
        /// OnlyContent is a false-by-default flag with no change callback, the same as OnlyIcon.
        /// </summary>
        public static void SetOnlyContent(UIElement Element, bool Value) => Element.SetValue(OnlyContentProperty, Value);
        public static bool GetOnlyContent(UIElement Element) => (bool)Element.GetValue(OnlyContentProperty);

        #endregion

        #region TextDescriptionProperty

        /// <summary>
        /// Null when unset, like TextIcon.
        /// </summary>
        public static readonly DependencyProperty TextDescriptionProperty = DependencyProperty.RegisterAttached("TextDescription", typeof(string), typeof(GenericExtensions), new PropertyMetadata());

        public static void SetTextDescription(UIElement Element, string Value) => Element.SetValue(TextDescriptionProperty, Value);
        public static string GetTextDescription(UIElement Element) => (string)Element.GetValue(TextDescriptionProperty);

        #endregion
    }
}
