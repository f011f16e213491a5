using System.Windows;

// WindowNeo's default style (DefaultStyleKey) is looked up in this assembly's Themes/Generic.xaml.
[assembly: ThemeInfo(ResourceDictionaryLocation.None, ResourceDictionaryLocation.SourceAssembly)]

// PellaNor's password dialogs read CustomPasswordBox.SecuredPassword, a named element of the kit's XAML.
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("PellaNor")]
