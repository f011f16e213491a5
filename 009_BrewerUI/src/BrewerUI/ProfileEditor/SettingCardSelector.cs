/*
 * Picks the card template for each item in the settings list by the item's type, looking the
 * template up as a resource from the container element.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using System.ComponentModel;
using System.Windows.Controls.Primitives;
using System.CodeDom.Compiler;
using System.Windows.Automation;
using Alvavex.UI.CommonStyle;
using BrewerUI.Localization;
using Alvavex.UI.Neo;
using System.Windows.Automation.Provider;

namespace BrewerUI.ProfileEditor
{
    class SettingCardSelector : DataTemplateSelector
    {
        public override DataTemplate SelectTemplate(object Item, DependencyObject Container)
        {
            var Framework = Container as FrameworkElement;

            switch (Item)
            {
                // Cases run top to bottom, so the plain Setting case only gets items that no
                // earlier case matched.
                case FixedSetting Fixed:
                    return Framework.FindResource(Proxy.h) as DataTemplate;
                case SettingAdd Add:
                    return Framework.FindResource(Proxy.C) as DataTemplate;
                case Setting Normal:
                    return Framework.FindResource(Proxy.i) as DataTemplate;
            }

            // Any other item type ends in an exception that names the type.
            throw new NotImplementedException(string.Format(Proxy.d, Item.GetType()));
        }

    }
}
