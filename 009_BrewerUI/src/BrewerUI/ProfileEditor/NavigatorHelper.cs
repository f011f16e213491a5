/*
 * Struct that bundles two navigation delegates. GoBack takes a step count that defaults to 1. GoTo
 * takes a content control with an optional async pre-check and an optional post action.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Controls;

namespace BrewerUI.ProfileEditor
{
    public struct NavigatorHelper
    {
        public delegate void GoBackAction(int Steps = 1);
        public delegate void GoToAction(ContentControl Content, Func<Task<bool>> BeforePostAction = null, Action PostAction = null);

        public GoBackAction GoBack;
        public GoToAction GoTo;
    }
}
