/*
 * Markup extension whose value is a pack URI naming Widinfo.xaml inside the assembly that contains
 * this class.
 */
using Alvavex.UI.Neo;

using System;
using System.Reflection;
using System.Windows.Markup;

namespace Alvavex.UI.Neo
{
    class WindowNeoResolver : MarkupExtension
    {
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return new Uri(@"pack://application:,,,/" + Assembly.GetExecutingAssembly().GetName().Name + @";component/Widinfo.xaml");
        }
    }
}
