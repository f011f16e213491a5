/*
 * Holds two public lists of row and column header numbers, both null until assigned.
 */
using System.Collections.Generic;

namespace SharedExcel
{
    public class SkippedHeaderHelper
    {
        public List<uint> SkippedRowHeaders;
        public List<uint> SkippedColumnHeaders;
    }
}
