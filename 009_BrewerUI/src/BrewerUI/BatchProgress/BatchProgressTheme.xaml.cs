/*
 * Supplies, when the XAML is loaded, a relative pack URI for the light or dark resource dictionary
 * that matches the system app theme, for example
 * "/<assembly>;component/BatchProgress/BatchProgressTheme.Dark.xaml".
 */
using Alvavex.UI.Neo;
using Neo = Alvavex.UI.Neo;
using System;
using System.Reflection;
using System.Windows.Markup;

namespace BrewerUI.BatchProgress
{
    internal class BatchProgressTheme : MarkupExtension
    {
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            string AssemblyName = Assembly.GetExecutingAssembly().GetName().Name;
            string Theme = Neo.Theme.AppsUseLightTheme() ? "Light" : "Dark";
            return new Uri($"/{AssemblyName};component/BatchProgress/BatchProgressTheme.{Theme}.xaml", UriKind.Relative);
        }
    }
}
