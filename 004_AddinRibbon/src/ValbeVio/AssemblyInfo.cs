// The tests create the add-in as the VSTO runtime does (its internal constructor) and play the
// runtime's part in setting Application.
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("ValbeVio.Tests")]
