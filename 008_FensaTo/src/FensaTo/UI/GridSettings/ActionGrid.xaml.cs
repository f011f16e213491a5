/*
 * Panel that exposes a bindable collection of pending jobs and a close callback to its markup; it
 * has no logic of its own beyond loading that markup.
 */
using FensaTo.UI.Localization;
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.ComponentModel;

namespace FensaTo.UI.GridSettings
{
	public partial class ActionGrid : UserControl
	{
		/// <summary>
		/// Registered without metadata, so Jobs is null until a binding or caller sets it.
		/// </summary>
		[Bindable(true)]
		public static readonly DependencyProperty JobsProperty = DependencyProperty.Register(
			Strings.Jobs,
			typeof(ObservableCollection<JobData>),
			typeof(ActionGrid)
		);

		/// <summary>
		/// Also null until set.
		/// </summary>
		[Bindable(true)]
		public static readonly DependencyProperty CloseParentProperty = DependencyProperty.Register(
			nameof(CloseParent),
			typeof(Action),
			typeof(ActionGrid)
		);

		public ObservableCollection<JobData> Jobs
		{
			get => (ObservableCollection<JobData>)GetValue(JobsProperty);
			set => SetValue(JobsProperty, value);
		}

		public Action CloseParent
		{
			get => (Action)GetValue(CloseParentProperty);
			set => SetValue(CloseParentProperty, value);
		}

		public ActionGrid()
		{
			InitializeComponent();
		}
	}
}
