/*
 * Converts between A1-style cell references and 1-based row/column numbers.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;

namespace SharedExcel
{
    public static class CoordinatesUtils
    {
        /// <summary>"C12" (or "$C$12") gives row 12, column 3.</summary>
        public static CellCoordinates GetCellCoordinates(string CellReference)
        {
            Match match = Regex.Match(CellReference.Replace("$", ""), @"^([A-Za-z]+)([0-9]+)$");
            if (!match.Success)
            {
                throw new InvalidOperationException("Not a cell reference: " + CellReference);
            }
            return new CellCoordinates(uint.Parse(match.Groups[2].Value), GetColNumberFromLetter(match.Groups[1].Value));
        }

        /// <summary>"A" gives 1, "Z" 26, "AA" 27.</summary>
        public static uint GetColNumberFromLetter(string Letters)
        {
            return Letters.ToUpperInvariant().Aggregate(0u, (n, c) => n * 26 + (uint)(c - 'A' + 1));
        }

        /// <summary>1 gives "A", 27 "AA".</summary>
        public static string GetColLetterFromNumber(int Column)
        {
            string letters = "";
            for (int c = Column; c > 0; c = (c - 1) / 26)
            {
                letters = (char)('A' + (c - 1) % 26) + letters;
            }
            return letters;
        }

        public static string GetCellReference(uint Row, uint Column)
        {
            return GetColLetterFromNumber((int)Column) + Row;
        }

        public static string GetCellRangeReference(uint FromRow, uint FromColumn, uint ToRow, uint ToColumn)
        {
            return GetCellReference(FromRow, FromColumn) + ":" + GetCellReference(ToRow, ToColumn);
        }
    }
}
