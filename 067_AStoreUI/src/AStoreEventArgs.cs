/*
 * Carries one named UI request from the store controls to whoever subscribes to
 * AStoreUI.AStoreEventCalled. EventName says what happened, and the twelve string slots plus a
 * Boolean carry its data. The slots have no fixed meaning: each sender decides what goes where, so
 * a handler must check EventName before reading them. Although it derives from RoutedEventArgs, it
 * travels through a plain static delegate rather than through WPF event routing.
 */
using System.Windows;
namespace AStoreUI
{
    public class AStoreEventArgs : RoutedEventArgs
    {
        /// <summary>
        /// Handlers branch on this string. MusicList sends "Playback" from both of its play
        /// actions.
        /// </summary>
        private string eventName;

        public string EventName
        {
            get { return eventName; }
            set { eventName = value; }
        }

        private bool result;

        public bool Result
        {
            get { return result; }
            set { result = value; }
        }

        /// <summary>
        /// For "Playback" raised by a double-click, this holds the item's StreamingUrl attribute
        /// value. Slots a sender does not set stay null.
        /// </summary>
        private string param1;

        public string Param1
        {
            get { return param1; }
            set { param1 = value; }
        }

        private string param2;

        public string Param2
        {
            get { return param2; }
            set { param2 = value; }
        }

        private string param3;

        public string Param3
        {
            get { return param3; }
            set { param3 = value; }
        }

        private string param4;

        public string Param4
        {
            get { return param4; }
            set { param4 = value; }
        }

        private string param5;

        public string Param5
        {
            get { return param5; }
            set { param5 = value; }
        }

        private string param6;

        public string Param6
        {
            get { return param6; }
            set { param6 = value; }
        }

        private string param7;

        public string Param7
        {
            get { return param7; }
            set { param7 = value; }
        }

        private string param8;

        public string Param8
        {
            get { return param8; }
            set { param8 = value; }
        }

        private string param9;

        public string Param9
        {
            get { return param9; }
            set { param9 = value; }
        }

        private string param10;

        public string Param10
        {
            get { return param10; }
            set { param10 = value; }
        }

        private string param11;

        public string Param11
        {
            get { return param11; }
            set { param11 = value; }
        }

        private string param12;

        public string Param12
        {
            get { return param12; }
            set { param12 = value; }
        }

    }
}
