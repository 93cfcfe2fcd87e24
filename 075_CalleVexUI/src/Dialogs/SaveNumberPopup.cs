/*
 * Signature for save number results: the sender and its SaveNumberResultArgs.
 */
using System.Windows;
using System.Windows.Controls;

using CalleVex.UI.Controls;
using CalleVex.UI.Events;
using CalleVex.UI.Dialogs;

namespace CalleVex.UI.Dialogs
{
    public delegate void SaveNumberResultEvent(object sender, SaveNumberResultArgs e);
}
