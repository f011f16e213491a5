using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Markup;

namespace BrewerUI.Localization
{
    /// <summary>
    /// {Translate Key}: the localized text of Key, registered with LocalizationManager.
    /// </summary>
    public class TranslateExtension : MarkupExtension
    {
        public TranslateExtension(string key)
        {
            Key = key;
        }

        public string Key { get; set; }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return LocalizationManager.Instance.GetLocalizedString(Key);
        }
    }

    /// <summary>
    /// Helper.Translations="Key": a text block gets the localized text of Key before its own runs.
    /// </summary>
    public static class Helper
    {
        public static readonly DependencyProperty TranslationsProperty = DependencyProperty.RegisterAttached(
            "Translations", typeof(string), typeof(Helper), new PropertyMetadata(null, TranslationsChanged));

        public static string GetTranslations(DependencyObject element) => (string)element.GetValue(TranslationsProperty);

        public static void SetTranslations(DependencyObject element, string value) => element.SetValue(TranslationsProperty, value);

        private static void TranslationsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (!(e.NewValue is string Key) || string.IsNullOrEmpty(Key))
            {
                return;
            }

            string Text = LocalizationManager.Instance.GetLocalizedString(Key);

            if (d is TextBlock Block)
            {
                Run Label = new Run(Text + " ");

                if (Block.Inlines.FirstInline == null)
                {
                    Block.Inlines.Add(Label);
                }
                else
                {
                    Block.Inlines.InsertBefore(Block.Inlines.FirstInline, Label);
                }
            }
        }
    }
}
