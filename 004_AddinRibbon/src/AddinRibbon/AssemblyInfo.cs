// The add-ins once compiled this library into their own assemblies and call some of its internal
// classes (FileUtils, BitmapHelper, the string pools); the tests reach the internal export steps.
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("ValbeVio")]
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("DorsaNia")]
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("SydeRel")]
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("IxraTro")]
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("AddinRibbon.Tests")]
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("IxraTro.Tests")]
