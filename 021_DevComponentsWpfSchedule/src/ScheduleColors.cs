using System;
using System.Windows.Media;
using System.Windows;
using DevComponents.WpfSchedule.Themes;
using System.ComponentModel;

namespace DevComponents.WpfSchedule
{
	/// <summary>
	/// Helper class for Schedule Color Management.
	/// </summary>
	/// <remarks>
	/// Although Brush objects are managed by this class they are created as Freezable or immutable objects
	/// to avoid performance and memory consumption overhead. This means that it is not possible to programmatically
	/// update the Brush colors, instead use ChangeColorScheme methods to create or switch between different color schemes.
	/// </remarks>
	public static class ScheduleColors
	{
		#region ChangeColorScheme
		/// <summary>
		/// Changes color table to the one of the existing visual styles.
		/// </summary>
		/// <param name="colorTable">Visual Style to take new color table from</param>
		/// <exception cref="System.ComponentModel.InvalidEnumArgumentException">Thrown when value for the Visual Styles is not in range</exception>
		public static void ChangeColorScheme(eScheduleVisualStyle colorTable)
		{
			// With no running WPF Application there are no application resources to update, so the
			// call silently does nothing and throws no error.
			if (Application.Current == null)
				return;

			// Application.Current.Resources is the target, so the theme affects every view that
			// looks up these keys through the application.
			ChangeColorScheme(colorTable, Application.Current.Resources);
		}
		/// <summary>
		/// Changes color table to the one of the existing visual styles.
		/// </summary>
		/// <param name="colorTable">Visual Style to take new color table from</param>
		/// <param name="parentDictionary">Specifies the parent Resource Dictionary to add or replace the colors. Default Application.Current.Resources is used.</param>
		/// <exception cref="System.ComponentModel.InvalidEnumArgumentException">Thrown when value for the Visual Styles is not in range</exception>
		public static void ChangeColorScheme(eScheduleVisualStyle colorTable, ResourceDictionary parentDictionary)
		{
			// An unrecognized style throws here, before the parent dictionary is touched, so a bad
			// value leaves the current theme in place.
			ResourceDictionary rd = GetColorTable(colorTable);
			// This replaces the first built-in theme dictionary found in the parent rather than
			// adding one more on top of it.
			MergeDictionary(rd, parentDictionary);
		}

		/// <summary>
		/// Builds and creates color scheme for the schedule and adds it to the current application resources.
		/// </summary>
		/// <param name="baseColorTable">Visual Style to base the new color scheme on</param>
		/// <param name="baseColor">Specifies base color to create new color scheme from</param>
		/// <remarks>
		/// Most of the UI specific elements will use given color and its derived colors to display UI element. In effect new color scheme
		/// will be created based on the original table and given base color.
		/// </remarks>
		public static void ChangeColorScheme(eScheduleVisualStyle baseColorTable, Color baseColor)
		{
			// With no running WPF Application this does nothing, and no scheme is built.
			if (Application.Current == null)
				return;

			// The scheme is derived from the base table and then merged into the application
			// resources.
			ChangeColorScheme(baseColorTable, baseColor, Application.Current.Resources);
		}

		/// <summary>
		/// Builds and creates color scheme for the schedule and adds it to given parent resource dictionary.
		/// </summary>
		/// <param name="baseColorTable">Visual Style to base the new color scheme on</param>
		/// <param name="baseColor">Specifies base color to create new color scheme from</param>
		/// <param name="parent">Specifies the parent Resource Dictionary to add or replace the colors.</param>
		/// <remarks>
		/// Most of the UI specific elements will use given color and its derived colors to display UI element. In effect new color scheme
		/// will be created based on the original table and given base color.
		/// </remarks>
		public static void ChangeColorScheme(eScheduleVisualStyle baseColorTable, Color baseColor, ResourceDictionary parent)
		{
			// A new table instance is recolored on every call. Repeated calls derive from the
			// table's own colors, not from a color set earlier.
			ResourceDictionary rd = CreateColorScheme(baseColorTable, baseColor);
			// The derived dictionary still has the base table's type, so a later call to
			// MergeDictionary finds and removes it like a built-in theme.
			MergeDictionary(rd, parent);
		}

		/// <summary>
		/// Creates color scheme brushes and styles based on the provided base colors. The result of this method is ResourceDictionary that
		/// can be used as one of the merged dictionaries to case different color scheme to be used on given UI elements.
		/// </summary>
		/// <param name="baseColorTable">Specifies the color table used as template base for newly created color scheme</param>
		/// <param name="baseColor">Specifies the color that is used as base color for most of the UI elements</param>
		/// <returns>Resource dictionary with the updated color scheme</returns>
		public static ResourceDictionary CreateColorScheme(eScheduleVisualStyle baseColorTable, Color baseColor)
		{
			// Throws InvalidEnumArgumentException for an unrecognized style, as GetColorTable
			// does.
			ResourceDictionary rd = GetColorTable(baseColorTable);
			// The returned dictionary is the same instance that GetColorTable created, with its
			// brushes recolored.
			return CreateColorScheme(rd, baseColor);
		}
		#endregion

		#region Internal Implementation
		/// <summary>
		/// Swaps the active theme: removes at most one dictionary of the three built-in theme types
		/// from the parent, then appends the new one. Any other merged dictionaries are left alone.
		/// </summary>
		private static void MergeDictionary(ResourceDictionary rd, ResourceDictionary parent)
		{
			foreach (ResourceDictionary dictionary in parent.MergedDictionaries)
			{
				// The match is by type. Derived schemes are instances of these types too, so they
				// are found here as well.
				if (dictionary is Office2007Black ||
					dictionary is Office2007Blue ||
					dictionary is Office2007Silver)
				{
					// The loop must stop right after Remove. Continuing to enumerate
					// MergedDictionaries after changing it would throw InvalidOperationException.
					parent.MergedDictionaries.Remove(dictionary);
					// If more than one theme dictionary is present, only the first one is removed
					// per call.
					break;
				}
			}

			// WPF searches merged dictionaries from last to first, so the appended dictionary wins
			// for any key defined in more than one.
			parent.MergedDictionaries.Add(rd);
		}

		/// <summary>
		/// Each call returns a new dictionary instance, so callers can change its brushes without
		/// altering a table created by another call.
		/// </summary>
		private static ResourceDictionary GetColorTable(eScheduleVisualStyle colorTable)
		{
			ResourceDictionary rd = null;
			if (colorTable == eScheduleVisualStyle.Office2007Black)
			{
				rd = new Office2007Black();
			}
			else if (colorTable == eScheduleVisualStyle.Office2007Blue)
			{
				rd = new Office2007Blue();
			}
			else if (colorTable == eScheduleVisualStyle.Office2007Silver)
			{
				rd = new Office2007Silver();
			}
			else
			{
				// Any other value throws, including an integer cast to eScheduleVisualStyle that
				// matches no named member.
				throw new InvalidEnumArgumentException("Color table not not recognized");
			}

			return rd;
		}

		/// <summary>
		/// Recolors the given dictionary in place and returns it. Only SolidColorBrush,
		/// LinearGradientBrush and RadialGradientBrush entries change. Every other entry, such as
		/// pens, styles or plain values, keeps the base table's colors.
		/// </summary>
		private static ResourceDictionary CreateColorScheme(ResourceDictionary rd, Color baseColor)
		{
			// A single factory maps every color in the table, so all derived colors come from the
			// same base color.
			ColorFactory factory = GetColorFactory(baseColor);
			foreach (object key in rd.Keys)
			{
				object item = null;
				// The loop assigns properties on the brush and never adds or removes keys, so the
				// Keys enumeration stays valid.
				item = rd[key];

				if (item is SolidColorBrush)
				{
					SolidColorBrush b = item as SolidColorBrush;
					// Each original color is passed through the factory, so the table's relative
					// light and dark tones act as input to the mapping.
					b.Color = factory.GetColor(b.Color);
				}
				else if (item is LinearGradientBrush)
				{
					LinearGradientBrush b = item as LinearGradientBrush;
					// Each stop is recolored individually, so stop offsets and the gradient's
					// geometry are kept and only the colors change.
					foreach (GradientStop stop in b.GradientStops)
					{
						stop.Color = factory.GetColor(stop.Color);
					}
				}
				else if (item is RadialGradientBrush)
				{
					RadialGradientBrush b = item as RadialGradientBrush;
					// Radial gradients are treated the same way as linear ones: each stop color is
					// mapped and offsets stay the same.
					foreach (GradientStop stop in b.GradientStops)
					{
						stop.Color = factory.GetColor(stop.Color);
					}
				}
			}
			// The input instance is returned. It is not a copy.
			return rd;
		}

		private static ColorFactory GetColorFactory(Color baseColor)
		{
			
			// Every scheme derived from a base color goes through ColorBlendFactory. This is the
			// only factory this method creates.
			return new ColorBlendFactory(baseColor); ;
		}

		#endregion

		#region Resource Names
		/// <summary>
		/// Specifies the name of the resources related to the DayView control for the view border line, color.
		/// </summary>
		public static string DayView = "DayView";

		/// <summary>
		/// Specifies the name of the resources related to the DayView control for the hour bar on the left side. The view can display local time, or time of the time-zone owner.
		/// </summary>
		public static string HourRuler = "HourRuler";

		/// <summary>
		/// Specifies the name of the resources related to the appointments displayed in calendar view.
		/// </summary>
		public static string Appointment = "Appointment";

		/// <summary>
		/// Specifies the name of the resource related to the DayView border color.
		/// </summary>
		public static string DayViewBorder = String.Concat(DayView, "Border");
		/// <summary>
		/// Specifies the name of the resource related to the DayView header background color.
		/// </summary>
		public static string DayHeaderBackground = String.Concat(DayView, "HeaderBackground");
		/// <summary>
		/// Specifies the name of the resource related to the DayView header border color.
		/// </summary>
		public static string DayHeaderBorder = String.Concat(DayView, "HeaderBorder");
		/// <summary>
		/// Specifies the name of the resource related to the DayView background for the work hours.
		/// </summary>
		public static string DayWorkHoursBackground = String.Concat(DayView, "WorkHoursBackground");
		/// <summary>
		/// Specifies the name of the resource related to the DayView background for the non-working hours.
		/// </summary>
		public static string DayOffWorkHoursBackground = String.Concat(DayView, "OffWorkHoursBackground");
		/// <summary>
		/// Specifies the name of the resource related to the DayView background for the all-day event.
		/// </summary>
		public static string DayAllDayEventBackground = String.Concat(DayView, "AllDayEventBackground");
		/// <summary>
		/// Specifies the name of the resource related to the DayView background for the day hour border.
		/// </summary>
		public static string DayHourBorder = String.Concat(DayView, "HourBorder");
		/// <summary>
		/// Specifies the name of the resource related to the DayView background for the day half-hour border.
		/// </summary>
		public static string DayHalfHourBorder = String.Concat(DayView, "HalfHourBorder");
		/// <summary>
		/// Specifies the name of the resource related to the DayView background for the day selection.
		/// </summary>
		public static string SelectionBackground = String.Concat(DayView, "SelectionBackground");

		/// <summary>
		/// Specifies the name of the resource related to the background of the HourRuler on the left side of the DayView.
		/// </summary>
		public static string HourRulerBackground = String.Concat(HourRuler, "Background");
		/// <summary>
		/// Specifies the name of the resource related to the foreground of the HourRuler on the left side of the DayView.
		/// </summary>
		public static string HourRulerForeground = String.Concat(HourRuler, "Foreground");
		
		/// <summary>
		/// Specifies the name of the resource related to the border of the one hour tick mark of the HourRuler on the left side of the DayView.
		/// </summary>
		public static string HourRulerTickBorder = String.Concat(HourRuler, "TickBorder");
		/// <summary>
		/// Specifies the name of the resource related to the border of the HourRuler on the left side of the DayView.
		/// </summary>
		public static string HourRulerBorder = String.Concat(HourRuler, "Border");
		/// <summary>
		/// Specifies the name of the resource related to the pen used for the selection border.
		/// </summary>
		public static string SelectionPen = "SelectionPen";
		/// <summary>
		/// Specifies the name of the resource related to the selection colors.
		/// </summary>
		public static string SelectionBoxPen = "SelectionBoxPen";

		/// <summary>
		/// Specifies the name of the resource related to the selection background colors.
		/// </summary>
		public static string SelectionBoxBackground = "SelectionBoxBackground";

		/// <summary>
		/// Specifies the name of the resource related to the default background for the appointment.
		/// </summary>
		public static string AppointmentDefaultBackground = String.Concat(Appointment, "DefaultBackground");
		/// <summary>
		/// Specifies the name of the resource related to the default border for the appointment.
		/// </summary>
		public static string AppointmentDefaultBorder = String.Concat(Appointment, "DefaultBorder");
		/// <summary>
		/// Specifies the name of the resource related to the blue background default for the appointment.
		/// </summary>
		public static string AppointmentBlueBackground = String.Concat(Appointment, "BlueBackground");
		/// <summary>
		/// Specifies the name of the resource related to the blue border color for the appointment.
		/// </summary>
		public static string AppointmentBlueBorder = String.Concat(Appointment, "BlueBorder");
		/// <summary>
		/// Specifies the name of the resource related to the green background for the appointment.
		/// </summary>
		public static string AppointmentGreenBackground = String.Concat(Appointment, "GreenBackground");
		/// <summary>
		/// Specifies the name of the resource related to the green border color for the appointment.
		/// </summary>
		public static string AppointmentGreenBorder = String.Concat(Appointment, "GreenBorder");
		/// <summary>
		/// Specifies the name of the resource related to the orange background for the appointment.
		/// </summary>
		public static string AppointmentOrangeBackground = String.Concat(Appointment, "OrangeBackground");
		/// <summary>
		/// Specifies the name of the resource related to the orange border color for the appointment.
		/// </summary>
		public static string AppointmentOrangeBorder =  String.Concat(Appointment, "OrangeBorder");
		/// <summary>
		/// Specifies the name of the resource related to the purple background for the appointment.
		/// </summary>
		public static string AppointmentPurpleBackground =  String.Concat(Appointment, "PurpleBackground");
		/// <summary>
		/// Specifies the name of the resource related to the purple border color for the appointment.
		/// </summary>
		public static string AppointmentPurpleBorder =  String.Concat(Appointment, "PurpleBorder");
		/// <summary>
		/// Specifies the name of the resource related to the red background for the appointment.
		/// </summary>
		public static string AppointmentRedBackground =  String.Concat(Appointment, "RedBackground");
		/// <summary>
		/// Specifies the name of the resource related to the red border color for the appointment.
		/// </summary>
		public static string AppointmentRedBorder =  String.Concat(Appointment, "RedBorder");
		/// <summary>
		/// Specifies the name of the resource related to the yellow background for the appointment.
		/// </summary>
		public static string AppointmentYellowBackground =  String.Concat(Appointment, "YellowBackground");
		/// <summary>
		/// Specifies the name of the resource related to the yellow border color for the appointment.
		/// </summary>
		public static string AppointmentYellowBorder =  String.Concat(Appointment, "YellowBorder");

		/// <summary>
		/// Specifies the name of the resource related to the busy time marker background color.
		/// </summary>
		public static string AppointmentBusyTimeMarker = "AppointmentBusyTimeMarker";
		/// <summary>
		/// Specifies the name of the resource related to the free time marker background color.
		/// </summary>
		public static string AppointmentFreeTimeMarker = "AppointmentFreeTimeMarker";
		/// <summary>
		/// Specifies the name of the resource related to the time marker background color.
		/// </summary>
		public static string AppointmentTentativeTimeMarker = "AppointmentTentativeTimeMarker";
		/// <summary>
		/// Specifies the name of the resource related to the tentative marker background red tone color.
		/// </summary>
		public static string AppointmentTentativeRedTimeMarker = "AppointmentTentativeRedTimeMarker";
		/// <summary>
		/// Specifies the name of the resource related to the tentative marker background blue tone color.
		/// </summary>
		public static string AppointmentTentativeBlueTimeMarker = "AppointmentTentativeBlueTimeMarker";
		/// <summary>
		/// Specifies the name of the resource related to the tentative marker background green tone color.
		/// </summary>
		public static string AppointmentTentativeGreenTimeMarker = "AppointmentTentativeGreenTimeMarker";
		/// <summary>
		/// Specifies the name of the resource related to the tentative marker background orange tone color.
		/// </summary>
		public static string AppointmentTentativeOrangeTimeMarker = "AppointmentTentativeOrangeTimeMarker";
		/// <summary>
		/// Specifies the name of the resource related to the tentative marker background purple tone color.
		/// </summary>
		public static string AppointmentTentativePurpleTimeMarker = "AppointmentTentativePurpleTimeMarker";
		/// <summary>
		/// Specifies the name of the resource related to the tentative marker background yellow tone color.
		/// </summary>
		public static string AppointmentTentativeYellowTimeMarker = "AppointmentTentativeYellowTimeMarker";
		/// <summary>
		/// Specifies the name of the resource related to the out of office marker background color.
		/// </summary>
		public static string AppointmentOutOfOfficeTimeMarker = "AppointmentOutOfOfficeTimeMarker";
        
        /// <summary>
		/// Specifies the name of the resource related to the border color of the month calendar view header.
		/// </summary>
		public static string MonthWeekHeaderBorder = "MonthWeekHeaderBorder";

        /// <summary>
        /// Specifies the name of the resource related to the background color of the month calendar view header.
        /// </summary>
        public static string MonthWeekHeaderBackground = "MonthWeekHeaderBackground";

        /// <summary>
        /// Specifies the name of the resource related to the foreground color of the month calendar view header.
        /// </summary>
        public static string MonthWeekHeaderForeground = "MonthWeekHeaderForegound";

        /// <summary>
		/// Specifies the name of the resource related to the border color of the month/week side bar.
		/// </summary>
		public static string MonthWeekSideBarBorder = "MonthWeekSideBarBorder";

        /// <summary>
        /// Specifies the name of the resource related to the background color of the month/week side bar.
        /// </summary>
        public static string MonthWeekSideBarBackground = "MonthWeekSideBarBackground";

        /// <summary>
        /// Specifies the name of the resource related to the foreground color of the month/week side bar.
        /// </summary>
        public static string MonthWeekSideBarForeground = "MonthWeekSideBarForegound";

		/// <summary>
		/// Specifies the name of the resource related to the border color of the month or week view day.
		/// </summary>
		public static string MonthWeekDayBorder = "MonthWeekDayBorder";
		/// <summary>
		/// Specifies the name of the resource related to the background color of the week/month view day in selected state.
		/// </summary>
		public static string MonthWeekSelectionBackground = "MonthWeekSelectionBackground";
		/// <summary>
		/// Specifies the name of the resource related to the background color of the month view day in the days that do not belong to the month.
		/// </summary>
		public static string MonthWeekInactiveDayBackground =  "MonthWeekInactiveDayBackground";
		/// <summary>
		/// Specifies the name of the resource related to the background color of the month view day for the current date.
		/// </summary>
		public static string MonthWeekCurrentDayBackground =  "MonthWeekCurrentDayBackground";

        /// <summary>
        /// Specifies the name of the resource related to the day label foreground color in MonthView control.
        /// </summary>
        public static string MonthViewDayLabelForeground = "MonthViewDayLabelForeground";

        /// <summary>
		/// Specifies the name of the resource related to the date navigation button normal state border.
		/// </summary>
		public static string DateNavButtonNormalBorder =  "DateNavButtonNormalBorder";
		/// <summary>
		/// Specifies the name of the resource related to the date navigation button normal state background.
		/// </summary>
		public static string DateNavButtonNormalBackground =  "DateNavButtonNormalBackground";
		/// <summary>
		/// Specifies the name of the resource related to the date navigation button normal state text color.
		/// </summary>
		public static string DateNavButtonNormalForeground =  "DateNavButtonNormalForeground";

		/// <summary>
		/// Specifies the name of the resource related to the date navigation button mouse over state border.
		/// </summary>
		public static string DateNavButtonMouseOverBorder =  "DateNavButtonMouseOverBorder";
		/// <summary>
		/// Specifies the name of the resource related to the date navigation button mouse over state background.
		/// </summary>
		public static string DateNavButtonMouseOverBackground =  "DateNavButtonMouseOverBackground";
		/// <summary>
		/// Specifies the name of the resource related to the date navigation button mouse over state text color.
		/// </summary>
		public static string DateNavButtonMouseOverForeground =  "DateNavButtonMouseOverForeground";

		/// <summary>
		/// Specifies the name of the resource related to the date navigation button pressed state border.
		/// </summary>
		public static string DateNavButtonPressedBorder =  "DateNavButtonPressedBorder";
		/// <summary>
		/// Specifies the name of the resource related to the date navigation button pressed state background.
		/// </summary>
		public static string DateNavButtonPressedBackground =  "DateNavButtonPressedBackground";
		/// <summary>
		/// Specifies the name of the resource related to the date navigation button pressed state text color.
		/// </summary>
		public static string DateNavButtonPressedForeground =  "DateNavButtonPressedForeground";

		/// <summary>
		/// Specifies the name of the resource related to the owner tab normal state border
		/// </summary>
		public static string OwnerTabBorder =  "OwnerTabBorder";
		/// <summary>
		/// Specifies the name of the resource related to the owner tab normal state background
		/// </summary>
		public static string OwnerTabBackground = "OwnerTabBackground";
		/// <summary>
		/// Specifies the name of the resource related to the owner tab normal state text color.
		/// </summary>
		public static string OwnerTabForeground = "OwnerTabForeground";

		/// <summary>
		/// Specifies the name of the resource related to the colors of the owner tab background area color.
		/// </summary>
		public static string OwnerTabContentBackground =  "OwnerTabContentBackground";
		#endregion
	}
}
