/*
 * Holds lists of UInt32 values grouped by merge kind: vertical, horizontal, none, and rectangular
 * groups each paired with two integers.
 */
using System;
using System.Collections.Generic;

namespace SharedExcel
{
    public class PageMergeHelper
    {
        public List<List<UInt32>> verticalMerge = new List<List<UInt32>> { };
        public List<List<UInt32>> horizontalMerge = new List<List<UInt32>> { };
        public List<UInt32> noneMerge = new List<UInt32> { };

        public List<Tuple<List<UInt32>, Tuple<int, int>>> rectangleMerge = new List<Tuple<List<UInt32>, Tuple<int, int>>> { };

    }
}
