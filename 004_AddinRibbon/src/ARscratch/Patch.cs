[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("ValbeVio")]
