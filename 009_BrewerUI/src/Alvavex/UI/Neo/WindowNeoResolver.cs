/*
 * A XAML markup extension that supplies the location of the window override dictionary.
 */
using Alvavex.UI.Neo.DataFixes;
using Microsoft.Web.WebView2.Core;
using Microsoft.Web.WebView2.Wpf;
using System;
using System.Reflection;
using System.Web;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media.Effects;

namespace Alvavex.UI.Neo
{
	internal class WindowNeoResolver : MarkupExtension
	{
		/// <summary>
		/// Built from the running assembly's name as a relative component URI resolved against that
		/// assembly.
		/// </summary>
		public override Object ProvideValue(IServiceProvider serviceProvider) => new Uri("/" + Assembly.GetExecutingAssembly().GetName().Name + ";component/Controls_UI/Neo/WindowNeo_Override.xaml", UriKind.Relative);
	}
}
