/*
 * Translates between the stored update-check setting, a number kept through the model's connector,
 * and the four-entry index of the frequency combo.
 */
using System.Collections.Generic;

namespace BrewerUI.GlobalSettings
{
    internal class SettingsUpdateViewModel : ViewModelBase
    {
        private SettingsModel model_;
        public SettingsUpdateViewModel(SettingsModel model)
        {
            model_ = model;
        }

        public IEnumerable<string> UpdateCheckFrequencyStrings
        {
            get
            {
                return EnumUtils.GetEnumerableOf<UpdateCheckFrequency>();
            }
        }

        public int UpdateCheckIndex
        {
            get { 
                // Any stored number collapses to one of four indexes. 0 and 1 stay as they are,
                // anything up to 7 (negatives included) becomes 2, and anything larger becomes 3.
                // For example, a stored 14 reads as monthly.
                int val = model_.Connector.getPropertyAsNumber(ala.bat.aEy());
                if (val == 0 || val == 1)
                    return val;
                else if (val <= 7)
                    return 2;
                else
                    return 3;
            }
            set
            {
                // Writing stores only 0, 1, 7 or 30. A stored 5 that reads as index 2 is saved as
                // 7 if that index is set again.
                switch (value)
                {
                    case 0: // never
                    case 1: // startup
                        model_.Connector.setProperty(ala.bat.aEy(), value);
                        break;
                    case 2: // weekly
                        model_.Connector.setProperty(ala.bat.aEy(), 7);
                        break;
                    default: // monthly
                        model_.Connector.setProperty(ala.bat.aEy(), 30);
                        break;
                }
            }
        }
    }
}
