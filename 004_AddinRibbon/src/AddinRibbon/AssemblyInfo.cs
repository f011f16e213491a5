// The tests reach the internal export steps and the string pool placeholders.
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("AddinRibbon.Tests")]
