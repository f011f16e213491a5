/*
 * Holds one table's cells as a list of rows, each row a list of CellMetadata, starting empty.
 */
using System.Collections.Generic;

namespace SydeRel.UA.Objects
{
    public class TableMetadata
    {
        public List<List<CellMetadata>> RowsMetadata { get; } = new List<List<CellMetadata>>();
    }
}
