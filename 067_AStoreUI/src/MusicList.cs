/*
 * A list of XML-backed tracks that requests playback through AStoreUI's static event. A
 * double-click sends the selected element's StreamingUrl, and a right-click builds a context menu
 * whose single item sends a fixed text.
 */
using System.Windows.Controls;
using System.Xml;
using System.Windows.Input;

namespace AStoreUI
{
    public class MusicList : ListView
    {
        public MusicList()
        {
            this.PreviewMouseRightButtonDown += new MouseButtonEventHandler(list_PreviewMouseRightButtonDown);
            this.PreviewMouseDoubleClick += new MouseButtonEventHandler(MusicList_PreviewMouseDoubleClick);
        }

        void MusicList_PreviewMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Nothing is raised when no XmlElement is selected or when the element lacks a
            // StreamingUrl attribute. The sender passed on is the list itself.
            XmlElement selectedItem = SelectedItem as XmlElement;

            if (selectedItem != null)
            {
                AStoreEventArgs cEventArgs = new AStoreEventArgs();
                cEventArgs.EventName = "Playback";
                XmlAttribute streamingAttribute = selectedItem.Attributes["StreamingUrl"];
                if (streamingAttribute != null)
                {
                    cEventArgs.Param1 = streamingAttribute.Value;
                    AStoreUI.GenerateEvent(sender, cEventArgs);
                }
            }
        }

        void list_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Every right-button press builds a fresh one-item menu and replaces ContextMenu with
            // it.
            ContextMenu listCM = new ContextMenu();
            MenuItem play_song = new MenuItem();

            play_song.Header = "재생";
            play_song.Click += new System.Windows.RoutedEventHandler(PlaySong);

            listCM.Items.Add(play_song);
            this.ContextMenu = listCM;
        }

        void PlaySong(object sender, System.Windows.RoutedEventArgs args)
        {
            // Unlike the double-click path, Param1 here is a fixed string rather than a URL, and
            // the sender is the menu item.
            AStoreEventArgs cEventArgs = new AStoreEventArgs();
            cEventArgs.EventName = "Playback";
            cEventArgs.Param1 = "재생하시요~";
            AStoreUI.GenerateEvent(sender, cEventArgs);
        }
    }
}
