/*
 * Contract for a host of SubFrame windows. It maximizes, minimizes, pops up and selects
 * sub-frames, tracks the selected frame and a collection of popup frames, and offers handler
 * methods whose signatures match SubFrameEventArgs events.
 */
using CalleVex.UI.Controls;
using System.Collections.ObjectModel;

namespace CalleVex.UI.Common
{
	/// <summary>
	/// IManageSubFrame 에 대한 요약 설명입니다.
	/// </summary>
	public interface IManageSubFrame
	{
		void			MaximizeSubFrame(SubFrame subFrame, bool rollback);
		void			MinimizeSubFrame(SubFrame subFrame, bool rollback);

		ObservableCollection<SubFrame> PopupSubFrameCollection 
		{
			get;
			set;
		}
		
		SubFrame		SelectedSubFrame
		{
			get;
			set;
		}

		/// <summary>
		/// The isModal flag tells the host whether the popup is modal. The bool result reports the
		/// popup outcome to the caller.
		/// </summary>
		bool PopupSubFrame(SubFrame subFrame, bool isModal);

		void SelectSubFrame(SubFrame selectedSubFrame);
		void UnSelectSubFrame(SubFrame selectedSubFrame);

		/// <summary>
		/// These handlers use the standard (sender, args) shape, so they can be attached directly
		/// to a sub-frame's events.
		/// </summary>
		void OnSubFrameClose(object obj, SubFrameEventArgs args);
		void OnSubFrameMaximize(object obj, SubFrameEventArgs args);
		void OnSubFrameMinimize(object obj, SubFrameEventArgs args);
		void OnSubFrameSelect(object obj, SubFrameEventArgs args);
		void OnSubFrameUnSelect(object obj, SubFrameEventArgs args);
	}
}
