/*
 * Lets a closable item raise a feedback event before closing and say whether it can close.
 */
using CalleVex.UI.Controls;

namespace CalleVex.UI.Common
{
	public interface IPreviewClose
	{
		event FeedbackEventHandler PreviewClose;
		bool CanClose();
	}
}
