/*
 * Holds the shared data of a profile setting card: title and description keys, an icon glyph and
 * an optional glyph brush. The text is resolved either literally or through the localized lookup.
 * Subclasses copy another setting through the copy constructor and use RaiseChanged to notify
 * bindings. A theme change makes every instance raise a property change on its own, and equality
 * and hashing use the glyph and both keys.
 */
using BrewerUI.Localization;
using Alvavex.UI.CommonStyle;
using Alvavex.UI.Neo;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Media;

namespace BrewerUI.ProfileEditor
{
    public class Setting : INotifyPropertyChanged
    {
        /// <summary>
        /// The icon font families are resolved against this URI, which is built around the
        /// executing assembly's name.
        /// </summary>
        static Uri BaseUri = new Uri(Proxy.f + Assembly.GetExecutingAssembly().GetName().Name + Proxy.g, UriKind.Absolute);
        static FontFamily SegoeFluentIcons = new FontFamily(BaseUri, Proxy.B);
        static FontFamily BrewerIcons = new FontFamily(BaseUri, Proxy.h);

        private Brush CustomGlyphFontBrush;

        public readonly string TitleKey;
        public readonly string DescriptionKey;
        public readonly bool LiteralKey;
        public readonly bool LiteralDescription;
        public string LocalizedTitle => LiteralKey ? TitleKey : Texts.Pub(TitleKey);
        public string LocalizedDescription => LiteralDescription ? DescriptionKey : Texts.Pub(DescriptionKey);
        public char Glyph { get; }
        /// <summary>
        /// Without a custom brush, a new brush is built from an application resource on each read,
        /// so a theme switch is picked up; the resource must hold a Color or the cast throws.
        /// </summary>
        public Brush GlyphFontBrush => CustomGlyphFontBrush ?? new SolidColorBrush((Color)Application.Current.Resources[Proxy.k]);
        public FontFamily GlyphFontFamily
        {
            get
            {
                // Glyphs below 59136 (0xE700) draw from BrewerIcons and the rest from Segoe Fluent
                // Icons; for example, 0xE701 is 59137 and takes the Segoe family.
                if (Glyph < 59136)
                {
                    return BrewerIcons;
                }

                return SegoeFluentIcons;
            }
        }

        private PropertyChangedEventHandler PropertyChangedHandlers;

        public event PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                bool First = PropertyChangedHandlers == null;
                PropertyChangedHandlers += value;
                if (First && PropertyChangedHandlers != null) Theme.ThemeChanged += OnThemeChanged;
            }
            remove
            {
                bool Had = PropertyChangedHandlers != null;
                PropertyChangedHandlers -= value;
                if (Had && PropertyChangedHandlers == null) Theme.ThemeChanged -= OnThemeChanged;
            }
        }

        private void OnThemeChanged(object sender, object e)
        {
            PropertyChangedHandlers?.Invoke(this, new PropertyChangedEventArgs(Proxy.W));
        }

        public void RaiseChanged(object sender, PropertyChangedEventArgs e)
        {
            PropertyChangedHandlers?.Invoke(sender, e);
        }

        private Setting()
        {
        }

        public Setting(string TitleKey, string DescriptionKey, char Glyph, bool LiteralKey = false, bool LiteralDescription = false, Brush CustomGlyphFontBrush = null) : this()
        {
            this.TitleKey = TitleKey;
            this.DescriptionKey = DescriptionKey;
            this.Glyph = Glyph;
            this.CustomGlyphFontBrush = CustomGlyphFontBrush;
            this.LiteralKey = LiteralKey;
            this.LiteralDescription = LiteralDescription;
        }

        public Setting(Setting Other) : this()
        {
            TitleKey = Other.TitleKey;
            DescriptionKey = Other.DescriptionKey;
            LiteralKey = Other.LiteralKey;
            LiteralDescription = Other.LiteralDescription;
            Glyph = Other.Glyph;
            CustomGlyphFontBrush = Other.CustomGlyphFontBrush;
        }

        /// <summary>
        /// Literal flags and the brush are ignored, so two settings with the same glyph and keys
        /// count as equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            Setting Other = obj as Setting; 
            return Other != null && Glyph == Other.Glyph && TitleKey == Other.TitleKey && DescriptionKey == Other.DescriptionKey;
        }

        /// <summary>
        /// Combines the same three fields that Equals compares, so equal settings always get equal
        /// hash codes.
        /// </summary>
        public override int GetHashCode()
        {
            int Code = -1078431888;
            Code = Code * -1521134295 + EqualityComparer<char>.Default.GetHashCode(Glyph);
            Code = Code * -1521134295 + EqualityComparer<string>.Default.GetHashCode(TitleKey);
            Code = Code * -1521134295 + EqualityComparer<string>.Default.GetHashCode(DescriptionKey);
            return Code;
        }
    }
}
