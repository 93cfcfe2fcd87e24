using System;
using System.Windows;
using System.Windows.Media.Animation;
using System.Windows.Controls;
using CalleVex.UI;
using AStoreUI.Common;

namespace AStoreUI.Controls
{
    /// <summary>
    /// Search와 일반 UI의 Enum 처리할 목적
    /// </summary>
    public enum ChoiseFlag
    {
        /// <summary>
        /// Search is 0, the default, so an unset flag means search mode.
        /// </summary>
        Search,
        Nomal
    }

}
