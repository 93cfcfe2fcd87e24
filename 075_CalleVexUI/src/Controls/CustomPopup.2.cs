namespace CalleVex.UI.Controls
{
    #region using

    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Markup;
    using System.Windows.Media.Effects;

    #endregion using
    
    /// <summary>
    /// Handlers get the sender first, then the popup's CustomPopupEventArgs.
    /// </summary>
    public delegate void CustomPopupEventHandler(object obj, CustomPopupEventArgs args);
}
