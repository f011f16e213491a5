// Stand-in for the Visual Studio Tools for Office runtime (Microsoft.Office.Tools.Common and
// friends): no Office and no VSTO runtime here. A host example or a test plays the runtime: it
// creates the add-in with a Factory and a service provider that hands out the host's Application
// object, then drives it through IEntryPoint (Initialize, FinishInitialization, the ribbon,
// OnShutdown). Task panes are in-memory objects that hold what is set on them; as in VSTO, each
// add-in's designer part creates its own CustomTaskPanes with the Factory.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Microsoft.Office.Core;
using Microsoft.VisualStudio.Tools.Applications.Runtime;

namespace Microsoft.Office.Tools
{
	/// <summary>Creates the runtime objects of one add-in.</summary>
	public class Factory
	{
		public virtual CustomTaskPaneCollection CreateCustomTaskPaneCollection(object host, object serviceProvider, object primaryCookie, object identifier, object containerComponent)
		{
			return new CustomTaskPaneCollection();
		}

		public virtual Ribbon.RibbonFactory GetRibbonFactory() => new Ribbon.RibbonFactory();
	}

	/// <summary>Base of every add-in's ThisAddIn.</summary>
	public abstract class AddInBase : ISupportInitialize, IDisposable, IEntryPoint
	{
		private readonly IServiceProvider ServiceProvider;

		protected AddInBase(Factory factory, IServiceProvider serviceProvider, string primaryCookie, string identifier)
		{
			ServiceProvider = serviceProvider;
		}

		public event EventHandler Startup;
		public event EventHandler Shutdown;

		public SmartTagCollection VstoSmartTags { get; } = new SmartTagCollection();
		public CachedDataHost DataHost { get; } = new CachedDataHost();

		/// <summary>The host object the service provider hands out for the given type.</summary>
		protected T GetHostItem<T>(Type type, string primaryCookie) => (T)ServiceProvider?.GetService(type);

		protected virtual void Initialize() { }
		protected virtual void InitializeDataBindings() { }
		protected virtual void FinishInitialization() { }
		protected virtual IRibbonExtensibility CreateRibbonExtensibilityObject() => null;
		protected virtual void OnStartup() => Startup?.Invoke(this, EventArgs.Empty);
		protected virtual void OnShutdown() => Shutdown?.Invoke(this, EventArgs.Empty);

		public void BeginInit() { }
		public void EndInit() { }
		public void Dispose() { }

		void IEntryPoint.Initialize() => Initialize();
		void IEntryPoint.InitializeDataBindings() => InitializeDataBindings();
		void IEntryPoint.FinishInitialization() => FinishInitialization();
		IRibbonExtensibility IEntryPoint.CreateRibbonExtensibilityObject() => CreateRibbonExtensibilityObject();
		void IEntryPoint.OnShutdown() => OnShutdown();
	}

	public class SmartTagCollection : ISupportInitialize
	{
		public void BeginInit() { }
		public void EndInit() { }
	}

	/// <summary>The document data cache; nothing is cached in this stand-in.</summary>
	public class CachedDataHost
	{
		private readonly HashSet<string> Cached = new HashSet<string>();
		public bool IsCacheInitialized => false;
		public void FillCachedData(object hostObject) { }
		public void StartCaching(object hostObject, string memberName) => Cached.Add(memberName);
		public void StopCaching(object hostObject, string memberName) => Cached.Remove(memberName);
		public bool IsCached(object hostObject, string memberName) => Cached.Contains(memberName);
		public bool NeedsFill(object hostObject, string memberName) => false;
	}

	/// <summary>A side pane of a host window that shows a WinForms control.</summary>
	public class CustomTaskPane : IDisposable
	{
		private bool visible;

		internal CustomTaskPane(UserControl control, string title, object window)
		{
			Control = control;
			Title = title;
			Window = window;
		}

		public UserControl Control { get; }
		public string Title { get; }
		public object Window { get; }
		public int Width { get; set; }
		public int Height { get; set; }
		public MsoCTPDockPosition DockPosition { get; set; } = MsoCTPDockPosition.msoCTPDockPositionRight;
		public MsoCTPDockPositionRestrict DockPositionRestrict { get; set; }

		public event EventHandler VisibleChanged;

		public bool Visible
		{
			get => visible;
			set
			{
				if (visible == value) return;
				visible = value;
				VisibleChanged?.Invoke(this, EventArgs.Empty);
			}
		}

		public bool IsDisposed { get; private set; }
		public void Dispose() => IsDisposed = true;
	}

	public class CustomTaskPaneCollection : IEnumerable<CustomTaskPane>, ISupportInitialize, IDisposable
	{
		private readonly List<CustomTaskPane> Panes = new List<CustomTaskPane>();

		public int Count => Panes.Count;
		public CustomTaskPane this[int index] => Panes[index];

		public CustomTaskPane Add(UserControl control, string title) => Add(control, title, null);

		/// <summary>As VSTO, a pane needs a title: a null one throws ArgumentNullException.</summary>
		public CustomTaskPane Add(UserControl control, string title, object window)
		{
			if (title == null) throw new ArgumentNullException(nameof(title));
			CustomTaskPane pane = new CustomTaskPane(control, title, window);
			Panes.Add(pane);
			return pane;
		}

		public bool Remove(CustomTaskPane customTaskPane)
		{
			customTaskPane.Dispose();
			return Panes.Remove(customTaskPane);
		}

		public void RemoveAt(int index) => Remove(Panes[index]);

		public void BeginInit() { }
		public void EndInit() { }

		public void Dispose()
		{
			foreach (CustomTaskPane pane in Panes) pane.Dispose();
			Panes.Clear();
		}

		public IEnumerator<CustomTaskPane> GetEnumerator() => Panes.GetEnumerator();
		IEnumerator IEnumerable.GetEnumerator() => Panes.GetEnumerator();
	}
}

namespace Microsoft.Office.Tools.Ribbon
{
	public class RibbonFactory { }

	/// <summary>Base of the designer's ThisRibbonCollection (no designer ribbons are used).</summary>
	public abstract class RibbonCollectionBase
	{
		protected RibbonCollectionBase(RibbonFactory factory) { Factory = factory; }
		protected RibbonFactory Factory { get; }
	}
}

namespace Microsoft.Office.Tools.Excel
{
	/// <summary>The factory the Excel designer code hands to its add-in.</summary>
	public class ApplicationFactory : Factory { }
}

namespace Microsoft.Office.Tools.Word
{
	/// <summary>The factory the Word designer code hands to its add-in.</summary>
	public class ApplicationFactory : Factory { }
}

namespace Microsoft.VisualStudio.Tools.Applications.Runtime
{
	/// <summary>Marks the class the runtime starts (ThisAddIn).</summary>
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class StartupObjectAttribute : Attribute
	{
		public StartupObjectAttribute(int index) { Index = index; }
		public int Index { get; }
	}

	/// <summary>
	/// What the runtime calls on an add-in, in this order: Initialize, InitializeDataBindings,
	/// FinishInitialization (startup), CreateRibbonExtensibilityObject (when Office asks for the
	/// ribbon), OnShutdown.
	/// </summary>
	public interface IEntryPoint
	{
		void Initialize();
		void InitializeDataBindings();
		void FinishInitialization();
		IRibbonExtensibility CreateRibbonExtensibilityObject();
		void OnShutdown();
	}
}
