/*
 * Contract for something that pops up a given TipGuide.
 */
namespace CalleVex.UI.Controls
{
    public interface ITipGuideManager
    {
        void PopupTipGuide(TipGuide popupTipGuide);
    }
}
