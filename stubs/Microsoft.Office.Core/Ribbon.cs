// Stand-in for the ribbon part of the Office shared type library (office.dll). No Office runs
// here: a host example, or a test, plays Office by calling GetCustomUI and the callbacks itself.
namespace Microsoft.Office.Core
{
	/// <summary>What an add-in hands to Office to describe its ribbon.</summary>
	public interface IRibbonExtensibility
	{
		string GetCustomUI(string RibbonID);
	}

	/// <summary>The loaded ribbon that an add-in receives in its onLoad callback.</summary>
	public interface IRibbonUI
	{
		void Invalidate();
		void InvalidateControl(string ControlID);
		void ActivateTabMso(string ControlID);
		void ActivateTabQ(string ControlID, string Namespace);
	}

	/// <summary>The control that raised a callback.</summary>
	public interface IRibbonControl
	{
		string Id { get; }
		object Context { get; }
		string Tag { get; }
	}
}
