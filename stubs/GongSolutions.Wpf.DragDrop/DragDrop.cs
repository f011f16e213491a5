/*
 * Stand-in for gong-wpf-dragdrop (the outside library is not served by NuGet). The interfaces
 * IDropTarget, IDropInfo, IDragInfo and IDragSource are 009's own fragments; this adds what the
 * callers need beside them: the DragDrop attached properties that wire an ItemsControl to a drop
 * handler (by default its DataContext), the drop info handed to DragOver/Drop, and
 * DropTargetAdorners.Insert, the insertion-line adorner that a handler asks for.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;

namespace GongSolutions.Wpf.DragDrop
{
    public static class DropTargetAdorners
    {
        public static Type Insert => typeof(DropTargetInsertionAdorner);
    }

    public static class DragDrop
    {
        private const string DragFormat = "GongSolutions.Wpf.DragDrop";

        public static readonly DependencyProperty IsDropTargetProperty = DependencyProperty.RegisterAttached("IsDropTarget", typeof(bool), typeof(DragDrop), new PropertyMetadata(false, OnIsDropTargetChanged));
        public static readonly DependencyProperty DropHandlerProperty = DependencyProperty.RegisterAttached("DropHandler", typeof(IDropTarget), typeof(DragDrop));
        public static readonly DependencyProperty IsDragSourceProperty = DependencyProperty.RegisterAttached("IsDragSource", typeof(bool), typeof(DragDrop), new PropertyMetadata(false, OnIsDragSourceChanged));

        public static bool GetIsDropTarget(UIElement Element) => (bool)Element.GetValue(IsDropTargetProperty);
        public static void SetIsDropTarget(UIElement Element, bool Value) => Element.SetValue(IsDropTargetProperty, Value);
        public static IDropTarget GetDropHandler(UIElement Element) => (IDropTarget)Element.GetValue(DropHandlerProperty);
        public static void SetDropHandler(UIElement Element, IDropTarget Value) => Element.SetValue(DropHandlerProperty, Value);
        public static bool GetIsDragSource(UIElement Element) => (bool)Element.GetValue(IsDragSourceProperty);
        public static void SetIsDragSource(UIElement Element, bool Value) => Element.SetValue(IsDragSourceProperty, Value);

        private static Adorner CurrentAdorner;
        private static Point DragStart;
        private static object DragItem;

        private static void OnIsDropTargetChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            UIElement Element = (UIElement)d;
            Element.DragOver -= OnDragOver;
            Element.DragLeave -= OnDragLeave;
            Element.Drop -= OnDrop;
            if ((bool)e.NewValue)
            {
                Element.AllowDrop = true;
                Element.DragOver += OnDragOver;
                Element.DragLeave += OnDragLeave;
                Element.Drop += OnDrop;
            }
        }

        private static void OnIsDragSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            UIElement Element = (UIElement)d;
            Element.PreviewMouseLeftButtonDown -= OnSourceMouseDown;
            Element.PreviewMouseMove -= OnSourceMouseMove;
            if ((bool)e.NewValue)
            {
                Element.PreviewMouseLeftButtonDown += OnSourceMouseDown;
                Element.PreviewMouseMove += OnSourceMouseMove;
            }
        }

        private static void OnSourceMouseDown(object sender, MouseButtonEventArgs e)
        {
            ItemsControl Items = sender as ItemsControl;
            DependencyObject Container = Items != null ? ItemsControl.ContainerFromElement(Items, (DependencyObject)e.OriginalSource) : null;
            DragItem = Container != null ? Items.ItemContainerGenerator.ItemFromContainer(Container) : null;
            DragStart = e.GetPosition((IInputElement)sender);
        }

        /// <summary>
        /// Starts the drag once the mouse has moved the system distance with the button down. The
        /// dragged data is the pressed item, or the list of selected items when it is one of
        /// several selected.
        /// </summary>
        private static void OnSourceMouseMove(object sender, MouseEventArgs e)
        {
            if (DragItem == null || e.LeftButton != MouseButtonState.Pressed)
                return;

            Vector Moved = e.GetPosition((IInputElement)sender) - DragStart;
            if (Math.Abs(Moved.X) < SystemParameters.MinimumHorizontalDragDistance && Math.Abs(Moved.Y) < SystemParameters.MinimumVerticalDragDistance)
                return;

            object Data = DragItem;
            if (sender is ListBox List && List.SelectedItems.Count > 1 && List.SelectedItems.Contains(DragItem))
                Data = List.SelectedItems.Cast<object>().ToList();

            DragItem = null;
            System.Windows.DragDrop.DoDragDrop((DependencyObject)sender, new DataObject(DragFormat, Data), DragDropEffects.Move | DragDropEffects.Copy);
        }

        private static IDropTarget HandlerOf(UIElement Element)
        {
            return GetDropHandler(Element) ?? (Element as FrameworkElement)?.DataContext as IDropTarget;
        }

        private static void OnDragOver(object sender, DragEventArgs e)
        {
            UIElement Element = (UIElement)sender;
            IDropTarget Handler = HandlerOf(Element);
            if (Handler == null)
                return;

            DropInfo Info = new DropInfo(Element, e);
            Handler.DragOver(Info);
            e.Effects = Info.Effects;
            e.Handled = true;
            ShowAdorner(Info);
        }

        private static void OnDragLeave(object sender, DragEventArgs e)
        {
            RemoveAdorner();
        }

        private static void OnDrop(object sender, DragEventArgs e)
        {
            RemoveAdorner();
            UIElement Element = (UIElement)sender;
            IDropTarget Handler = HandlerOf(Element);
            if (Handler == null)
                return;

            DropInfo Info = new DropInfo(Element, e);
            Handler.Drop(Info);
            e.Effects = Info.Effects;
            e.Handled = true;
        }

        private static void ShowAdorner(DropInfo Info)
        {
            RemoveAdorner();
            if (Info.DropTargetAdorner == null || Info.Effects == DragDropEffects.None)
                return;

            AdornerLayer Layer = AdornerLayer.GetAdornerLayer(Info.VisualTarget);
            if (Layer == null)
                return;

            CurrentAdorner = (Adorner)Activator.CreateInstance(Info.DropTargetAdorner, Info.VisualTarget, Info);
            Layer.Add(CurrentAdorner);
        }

        private static void RemoveAdorner()
        {
            if (CurrentAdorner != null)
                AdornerLayer.GetAdornerLayer(CurrentAdorner.AdornedElement)?.Remove(CurrentAdorner);
            CurrentAdorner = null;
        }

        internal static object DataOf(IDataObject Data)
        {
            return Data.GetDataPresent(DragFormat) ? Data.GetData(DragFormat) : Data;
        }
    }

    /// <summary>
    /// Where a drop lands in an ItemsControl: the item under the mouse and whether the mouse is in
    /// its first or second half, which gives the insert index.
    /// </summary>
    public class DropInfo : IDropInfo
    {
        public DropInfo(UIElement Target, DragEventArgs e)
        {
            VisualTarget = Target;
            Data = DragDrop.DataOf(e.Data);
            DropPosition = e.GetPosition(Target);
            KeyStates = e.KeyStates;
            Effects = e.AllowedEffects;
            VisualTargetFlowDirection = (Target as FrameworkElement)?.FlowDirection ?? FlowDirection.LeftToRight;

            ItemsControl Items = Target as ItemsControl;
            if (Items == null)
                return;

            TargetCollection = Items.ItemsSource ?? Items.Items;
            UnfilteredInsertIndex = InsertIndex = Items.Items.Count;
            VisualTargetOrientation = Items.ItemsPanel?.LoadContent() is StackPanel Stack ? Stack.Orientation : Orientation.Horizontal;

            UIElement Container = e.OriginalSource is DependencyObject Source ? ItemsControl.ContainerFromElement(Items, Source) as UIElement : null;
            if (Container == null)
                return;

            int Index = Items.ItemContainerGenerator.IndexFromContainer(Container);
            Point InItem = e.GetPosition(Container);
            bool SecondHalf = VisualTargetOrientation == Orientation.Horizontal
                ? InItem.X > Container.RenderSize.Width / 2
                : InItem.Y > Container.RenderSize.Height / 2;

            VisualTargetItem = Container;
            TargetItem = Items.ItemContainerGenerator.ItemFromContainer(Container);
            InsertPosition = SecondHalf ? RelativeInsertPosition.AfterTargetItem : RelativeInsertPosition.BeforeTargetItem;
            UnfilteredInsertIndex = InsertIndex = SecondHalf ? Index + 1 : Index;
        }

        public object Data { get; }
        public IDragInfo DragInfo => null;
        public Point DropPosition { get; }
        public Type DropTargetAdorner { get; set; }
        public DragDropEffects Effects { get; set; }
        public int InsertIndex { get; }
        public int UnfilteredInsertIndex { get; }
        public IEnumerable TargetCollection { get; }
        public object TargetItem { get; }
        public CollectionViewGroup TargetGroup => null;
        public UIElement VisualTarget { get; }
        public UIElement VisualTargetItem { get; }
        public Orientation VisualTargetOrientation { get; }
        public FlowDirection VisualTargetFlowDirection { get; }
        public string DestinationText { get; set; }
        public string EffectText { get; set; }
        public RelativeInsertPosition InsertPosition { get; }
        public DragDropKeyStates KeyStates { get; }
        public bool NotHandled { get; set; }
        public bool IsSameDragDropContextAsSource => !(Data is IDataObject);
        public EventType EventType => EventType.Bubbled;
    }

    /// <summary>
    /// Draws a line at the insert position: before or after the item under the mouse, or after
    /// the last item when the mouse is over no item.
    /// </summary>
    public class DropTargetInsertionAdorner : Adorner
    {
        private readonly DropInfo Info;

        public DropTargetInsertionAdorner(UIElement Target, DropInfo Info) : base(Target)
        {
            this.Info = Info;
            IsHitTestVisible = false;
        }

        protected override void OnRender(DrawingContext Context)
        {
            UIElement Item = Info.VisualTargetItem;
            if (Item == null && Info.VisualTarget is ItemsControl Items && Items.Items.Count > 0)
                Item = Items.ItemContainerGenerator.ContainerFromIndex(Items.Items.Count - 1) as UIElement;
            if (Item == null)
                return;

            Rect Bounds = Item.TransformToAncestor(AdornedElement).TransformBounds(new Rect(Item.RenderSize));
            bool After = Info.VisualTargetItem == null || Info.InsertPosition == RelativeInsertPosition.AfterTargetItem;
            Pen Line = new Pen(SystemColors.HighlightBrush, 2);
            if (Info.VisualTargetOrientation == Orientation.Horizontal)
            {
                double X = After ? Bounds.Right : Bounds.Left;
                Context.DrawLine(Line, new Point(X, Bounds.Top), new Point(X, Bounds.Bottom));
            }
            else
            {
                double Y = After ? Bounds.Bottom : Bounds.Top;
                Context.DrawLine(Line, new Point(Bounds.Left, Y), new Point(Bounds.Right, Y));
            }
        }
    }
}
