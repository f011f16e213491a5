using System;
using Alvavex.UI.Neo;
using FensaTo.UI;
using Xunit;

namespace FensaTo.Tests
{
    /// <summary>
    /// Theme holds WPF colours (PresentationCore), which Mono does not have: there the test is
    /// reported as skipped; where WPF loads it runs.
    /// </summary>
    public sealed class WpfFactAttribute : FactAttribute
    {
        public WpfFactAttribute()
        {
            if (Type.GetType("System.Windows.Media.Color, PresentationCore, Version=4.0.0.0, Culture=neutral, PublicKeyToken=31bf3856ad364e35") == null)
                Skip = "PresentationCore (WPF) does not load here";
        }
    }

    public class ThemeTests
    {
        [WpfFact]
        public void ThemeChosenInTheSettingsIsBuiltAfterARestart()
        {
            TestSetup.Settings.Theme = new SettingsTheme { Predefined = "ocean", AccentBaseColor = "#123456", WhiteColor = "no colour" };
            SettingsManager.Instance.Save();
            SettingsManager.Instance.Load();

            Theme Built = FensaToTheme.GetTheme(SettingsManager.Instance.Settings.Theme);

            Assert.Equal(Theme.FromHTML("#123456"), Built.AccentBaseColor);
            Assert.Equal(Theme.Ocean.BackgroundColor, Built.BackgroundColor);
            Assert.Equal(Theme.Ocean.WhiteColor, Built.WhiteColor);
            Assert.NotSame(Theme.Ocean, Built);
        }
    }
}
