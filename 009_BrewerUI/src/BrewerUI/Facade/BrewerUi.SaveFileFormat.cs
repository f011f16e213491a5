/*
 * The question for a save format (one of the profile formats) and a password in the BrewerUi
 * facade.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using BrewerUI.ProfileEditor;

namespace BrewerUI
{
    public partial class BrewerUi
    {
        /// <summary>
        /// Format is the index of a ProfileFormat; true when answered with OK.
        /// </summary>
        partial void ShowSaveFileFormat(ref int Format, ref string Password, ref bool Result)
        {
            EnsureApplication();
            ComboBox Formats = new ComboBox { Margin = new Thickness(0, 12, 0, 0) };
            foreach (ProfileFormat Each in Enum.GetValues(typeof(ProfileFormat)))
                Formats.Items.Add(getLocalizeText("ProfileFormat" + Each));
            Formats.SelectedIndex = Format >= 0 && Format < Formats.Items.Count ? Format : 0;
            PasswordBox PasswordInput = new PasswordBox { Password = Password ?? string.Empty, Margin = new Thickness(0, 12, 0, 0) };
            StackPanel Inputs = new StackPanel();
            Inputs.Children.Add(Formats);
            Inputs.Children.Add(PasswordInput);
            Result = AskInWindow(getLocalizeText("AskForSaveFileFormat"), Inputs);
            if (Result)
            {
                Format = Formats.SelectedIndex;
                Password = PasswordInput.Password;
            }
        }
    }
}
