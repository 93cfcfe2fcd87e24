/*
 * Popup request data: a title and an enum popup type.
 */
using System;

namespace Kies.Plugin.StoreLib.Popup
{
    public interface IPopupParam
    {
        string PopupTitle { get; set; }
        Enum PopupType { get; set; }
    }
}
