/*
 * Sub frame widget actions; SF_MAX, valued 4, counts the four before it.
 */
namespace CalleVex.UI.Controls
{
    public enum SubFrameWidgetAction { SF_SHOW, SF_HIDE, SF_CLOSE, SF_CLOSEWITHKies, SF_MAX }
}
