/*
 * User control whose top text block shows a description given to the constructor.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace CalleVex.UI.Dialogs
{
  public partial class SendToDevice : UserControl
  {
    public string _topDescription;

    public SendToDevice()
    {
      // Required to initialize variables
      InitializeComponent();

      Loaded += new RoutedEventHandler(OnLoaded);
    }

    public SendToDevice(string topDescription):this()
    {
      _topDescription = topDescription;
    }

    #region Event

    /// <summary>
    /// The text is copied on Loaded, so a value assigned to _topDescription before loading is what
    /// appears.
    /// </summary>
    void OnLoaded(object sender, RoutedEventArgs e)
    {
      ui_tbkTopDescription.Text = _topDescription;
    }
    #endregion
  }
}
