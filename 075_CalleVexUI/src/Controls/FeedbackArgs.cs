/*
 * Signature for feedback events: the sender and its FeedbackEventArgs.
 */
namespace CalleVex.UI.Controls
{
    #region using

    using System.Windows;
    using System.Windows.Media.Effects;

    #endregion using
    
    public delegate void FeedbackEventHandler(object obj, FeedbackEventArgs args);
}
