/*
 * Caches one Flags object for each integer key, so conversion options are read from settings only
 * once per key.
 */
using AddinRibbon.BrewerSettings;
using AddinRibbon.Interfaces;
using System;
using System.Collections.Generic;

namespace ValbeVio
{
    class FlagsHelper
    {
        private Dictionary<int, Flags> FlagsCache = new Dictionary<int, Flags>();

        public class Flags
        {
            public SheetBookMenu SelectionToBeConverted;
            public bool AdjustPageToSheet;
            public bool DetectFormulas;
            public bool DetectComments;
        }

        public Flags Get(int Key, SettingsReader Settings)
        {
            Flags flags;
            // A cache hit returns the same mutable instance and ignores the Settings argument, so
            // changes that callers make last for that key.
            if (FlagsCache.TryGetValue(Key, out flags))
            {
                return flags;
            }

            // SelectionToBeConverted always starts as CurrentSheet. The other three values come
            // from Settings on the first request for the key.
            FlagsCache[Key] = new Flags()
            {
                SelectionToBeConverted = SheetBookMenu.CurrentSheet,
                AdjustPageToSheet = Settings.AddinAdjustPageToSheetLayout,
                DetectFormulas = Settings.AddinDetectFormulas,
                DetectComments = Settings.AddinDetectComments
            };
            return FlagsCache[Key];
        }
    }
}
