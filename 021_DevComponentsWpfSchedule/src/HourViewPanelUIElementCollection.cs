/*
 * Keeps the owning HourViewPanel's logical tree in step with its visual children by giving
 * appointment views the panel as logical parent when added and clearing it after removal.
 */
namespace DevComponents.WpfSchedule
{
    using System.Windows;
    using System.Windows.Controls;

	public class HourViewPanelUIElementCollection : UIElementCollection
	{
		/// <summary>
		/// Base gets a null logical parent; a logicalParent that isn't an HourViewPanel leaves
		/// _LogicalParent null, turning the hookup off.
		/// </summary>
		public HourViewPanelUIElementCollection(UIElement visualParent, FrameworkElement logicalParent) : base(visualParent, null)
		{
			_LogicalParent = logicalParent as HourViewPanel;
		}

		private HourViewPanel _LogicalParent;

		public override int Add(UIElement element)
		{
			if (_LogicalParent != null && element is AppointmentView)
			{
				_LogicalParent.SetLogicalParent(element);
			}

			return base.Add(element);
		}

		public override void Remove(UIElement element)
		{
			base.Remove(element);
			
			if (_LogicalParent != null && element is AppointmentView)
			{
				_LogicalParent.ClearLogicalParent(element);
			}
		}
	}
}
