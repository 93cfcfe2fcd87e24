using CalleVex.UI.Controls;

namespace CalleVex.UI.Common
{
	/// <summary>
	/// IPreviewHide 에 대한 요약 설명입니다.
	/// </summary>
	public interface IPrevieHide
	{
		/// <summary>
		/// Handlers give feedback through the event; CanHide reports whether hiding may go ahead.
		/// </summary>
		event FeedbackEventHandler PreviewHide;
		bool CanHide();
	}
}
