using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("PellaNor.Tests")]
