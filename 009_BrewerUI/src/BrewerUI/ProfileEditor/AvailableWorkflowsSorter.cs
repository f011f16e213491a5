/*
 * Orders settings so the entries titled TopWorkflowKey1 and TopWorkflowKey2 come before all
 * others. Those two are ordered between themselves by localized title, and every other pair of
 * Setting objects is ordered by localized title through string.Compare. Anything that is not a
 * Setting compares as greater. For example, a TopWorkflowKey2 entry against one titled Archive
 * returns -1.
 */
using System.Collections;

namespace BrewerUI.ProfileEditor {
    public class AvailableWorkflowsSorter : IComparer {
        public int Compare(object x, object y) {
            if (x is Setting settingX) {
                if (y is Setting settingY) {
                    if (settingX.TitleKey == @"TopWorkflowKey1") {
                        if (settingY.TitleKey != @"TopWorkflowKey2" && settingY.TitleKey != @"TopWorkflowKey1") {
                            return -1;
                        }
                        else {
                            return string.Compare(settingX.LocalizedTitle, settingY.LocalizedTitle);
                        }
                    }

                    if (settingX.TitleKey == @"TopWorkflowKey2") {
                        if (settingY.TitleKey != @"TopWorkflowKey1" && settingY.TitleKey != @"TopWorkflowKey2") {
                            return -1;
                        }
                        else {
                            return string.Compare(settingX.LocalizedTitle, settingY.LocalizedTitle);
                        }
                    }

                    if (settingY.TitleKey == @"TopWorkflowKey2" || settingY.TitleKey == @"TopWorkflowKey1") {
                        return +1;
                    }

                    return string.Compare(settingX.LocalizedTitle, settingY.LocalizedTitle);
                }
            }

            return 1;
        }
    }
}
