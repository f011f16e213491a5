/*
 * Holds two tooltip strings for binding, with no logic of its own.
 */
using System;

namespace BrewerUI.Encryption
{
    public class CryptChooseWindowViewModel
    {
        public String Info1ToolTip { get; set; }

        public String Info2ToolTip { get; set; }
    }
}
