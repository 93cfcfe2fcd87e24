/*
 * Extends a VirtualizingStackPanel so that the VirtualizingPanelInGroup entries in
 * GroupVirtualizingPanels get their heights and scrolling refreshed. This happens when the
 * surrounding scroll viewer scrolls, when the list changes, or when ItemWidth or ItemHeight
 * changes. On Loaded the panel finds the ancestor scroll viewer, switches it to pixel scrolling,
 * and subscribes to ScrollChanged and to the list; Unloaded removes both subscriptions. Every path
 * ends in UpdateScrollInfo. The panel also sets itself as the inherited VirtualizingOwner, so
 * elements below it read a reference to it.
 */
using System;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Kies.UI;
using System.Collections.ObjectModel;

namespace Kies.UI.Controls {
	public class GroupVirtualizingStackPanel : VirtualizingStackPanel {
		#region Field
		/// <summary>
		/// Cached viewer found by ScrollHost; it stays null while no ancestor is found, so each
		/// later access searches again.
		/// </summary>
		public ScrollViewer _ScrollHost; 
		#endregion


		#region Property
		public ScrollViewer ScrollHost {
			get {
				if (_ScrollHost == null)
				{
					_ScrollHost = this.GetScrollViewer();
					if (_ScrollHost != null)
					{
						// CanContentScroll false makes the viewer scroll by pixels rather than by
						// item; it is set once, when the viewer is first found.
						_ScrollHost.CanContentScroll = false;
					}
				}
				return _ScrollHost;
			}
		} 

		#region Virtualization Attatched Properties
		/// <summary>
		/// Inherited attached property; the constructor sets it to the panel itself, so descendants
		/// get their owning panel from it.
		/// </summary>
		public static readonly DependencyProperty VirtualizingOwnerProperty =
			DependencyProperty.RegisterAttached("VirtualizingOwner", typeof(GroupVirtualizingStackPanel), typeof(GroupVirtualizingStackPanel), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.Inherits, new PropertyChangedCallback(OnVirtuzlizingOwnerChanged)));

		static void OnVirtuzlizingOwnerChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
		{
			GroupVirtualizingStackPanel owner = o as GroupVirtualizingStackPanel;
			if (owner != null)
			{
				// When the value changes on a panel of this type, it is set back to that same
				// panel.
				owner.SetValue(GroupVirtualizingStackPanel.VirtualizingOwnerProperty, owner);
			}
		} 
		#endregion

		#endregion

		#region Dependency Property

		#region ItemWidth
		public double ItemWidth
		{
			get { return (double)GetValue(ItemWidthProperty); }
			set { SetValue(ItemWidthProperty, value); }
		}
		public static readonly DependencyProperty ItemWidthProperty =
			DependencyProperty.Register("ItemWidth", typeof(double), typeof(GroupVirtualizingStackPanel),
			new FrameworkPropertyMetadata(0.0, OnItemWidthPropertyChanged, CoerceItemWidth));

		private static void OnItemWidthPropertyChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
		{
			GroupVirtualizingStackPanel owner = o as GroupVirtualizingStackPanel;
			if (owner != null)
			{
				// Passing null sender and args is fine because ScrollHost_ScrollChanged only calls
				// UpdateScrollInfo and reads neither.
				owner.ScrollHost_ScrollChanged(null, null);
			}
		}
		/// <summary>
		/// NaN is coerced to 0.0, the registered default; any value that is not a double throws.
		/// </summary>
		private static object CoerceItemWidth(DependencyObject o, object value)
		{
			if (value is double)
			{
				double newValue = (double)value;
				if (double.IsNaN(newValue))
				{
					return 0.0;
				}
				return newValue;
			}
			else
			{
				throw new Exception();
			}
		} 
		#endregion

		#region ItemHeight
		public double ItemHeight
		{
			get { return (double)GetValue(ItemHeightProperty); }
			set { SetValue(ItemHeightProperty, value); }
		}
		public static readonly DependencyProperty ItemHeightProperty =
			DependencyProperty.Register("ItemHeight", typeof(double), typeof(GroupVirtualizingStackPanel),
			new FrameworkPropertyMetadata(0.0, OnItemHeightPropertyChanged, CoerceItemHeight));

		private static void OnItemHeightPropertyChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
		{
			GroupVirtualizingStackPanel owner = o as GroupVirtualizingStackPanel;
			if (owner != null)
			{
				owner.ScrollHost_ScrollChanged(null, null);
			}
		}
		/// <summary>
		/// Same rule as CoerceItemWidth: NaN becomes 0.0 and non-double values throw.
		/// </summary>
		private static object CoerceItemHeight(DependencyObject o, object value)
		{
			if (value is double)
			{
				double newValue = (double)value;
				if (double.IsNaN(newValue))
				{
					return 0.0;
				}
				return newValue;
			}
			else
			{
				throw new Exception();
			}
		} 
		#endregion

		#endregion

		#region Property

		/// <summary>
		/// Created empty on first read, so it is never null unless null is assigned.
		/// </summary>
		public ObservableCollection<VirtualizingPanelInGroup> GroupVirtualizingPanels
		{
			get
			{
				if (_groupVirtualizingPanels == null)
				{
					_groupVirtualizingPanels = new ObservableCollection<VirtualizingPanelInGroup>();
				}

				return _groupVirtualizingPanels;
			}
			set
			{
				_groupVirtualizingPanels = value;
			}
		}
		private ObservableCollection<VirtualizingPanelInGroup> _groupVirtualizingPanels; 
		#endregion

		#region Event Handler
		void OnGroupVirtualizingPanelsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			UpdateScrollInfo();
		}
		#endregion

		#region Constructor
		public GroupVirtualizingStackPanel()
			: base()
		{
			this.Loaded += new RoutedEventHandler(VirtualizingChildStackPanel_Loaded);
			this.Unloaded += new RoutedEventHandler(VirtualizingChildStackPanel_Unloaded);

			// Set as a local value, so this panel is its own VirtualizingOwner and the value flows
			// down to its descendants.
			this.SetValue(GroupVirtualizingStackPanel.VirtualizingOwnerProperty, this);
		} 
		#endregion

		#region Implementation
		void VirtualizingChildStackPanel_Loaded(object sender, RoutedEventArgs e)
		{
			if (this.ScrollHost != null)
			{
				this.ScrollHost.ScrollChanged += new ScrollChangedEventHandler(this.ScrollHost_ScrollChanged);
			}
			this.GroupVirtualizingPanels.CollectionChanged += new NotifyCollectionChangedEventHandler(OnGroupVirtualizingPanelsCollectionChanged);
		}
		void VirtualizingChildStackPanel_Unloaded(object sender,
			RoutedEventArgs e)
		{
			if (this.ScrollHost != null)
			{
				// A new delegate for the same instance method compares equal to the one added in
				// Loaded, so this removal detaches it.
				this.ScrollHost.ScrollChanged -= new ScrollChangedEventHandler(this.ScrollHost_ScrollChanged);
			}
			this.GroupVirtualizingPanels.CollectionChanged -= new NotifyCollectionChangedEventHandler(OnGroupVirtualizingPanelsCollectionChanged);
		}

		public void ScrollHost_ScrollChanged(Object sender, ScrollChangedEventArgs e)
		{

			UpdateScrollInfo();
		}

		private void UpdateScrollInfo()
		{
			// Example: ItemHeight 40 with ActualHeight 25 pins Height to 40; with ActualHeight 60,
			// Height goes to 60 and then back to NaN, leaving the panel auto-sized.
			foreach (VirtualizingPanelInGroup vpInGroup in this.GroupVirtualizingPanels)
			{
				if (vpInGroup.ItemHeight > vpInGroup.ActualHeight)
				{
					vpInGroup.Height = vpInGroup.ItemHeight;
				}
				else
				{
					vpInGroup.Height = vpInGroup.ActualHeight;
					vpInGroup.Height = double.NaN;
				}
				vpInGroup.UpdateScroll(vpInGroup.Host.ScrollHost);
			}
		}

		private ScrollViewer GetScrollViewer()
		{
			ScrollViewer scrollViewer = VisualTreeHelperEx.FindParentElementByType<ScrollViewer>(this);
			if (scrollViewer == null)
			{
				// If no ScrollViewer ancestor is found, the search is repeated for
				// AutoUpdateScrollViewer; the result may still be null.
				return VisualTreeHelperEx.FindParentElementByType<AutoUpdateScrollViewer>(this);
			}
			else
			{
				return scrollViewer;
			}
		}  

		#endregion

	}
}
