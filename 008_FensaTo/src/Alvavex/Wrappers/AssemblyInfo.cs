using System.Runtime.CompilerServices;

// ArrayBase's accessors are internal and overridden by the array types of these assemblies.
[assembly: InternalsVisibleTo("AddinRibbon")]
[assembly: InternalsVisibleTo("DorsaNia")]
[assembly: InternalsVisibleTo("PellaNor")]
[assembly: InternalsVisibleTo("Alvavex.Wrappers.Tests")]
