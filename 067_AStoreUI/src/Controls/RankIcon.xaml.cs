using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace AStoreUI.Controls
{
    public class RankIcon : Control
    {
        public static readonly DependencyProperty RankProperty = DependencyProperty.Register("Rank", typeof(string), typeof(RankIcon), new PropertyMetadata());
        public string Rank
        {
            get { return (string)GetValue(RankProperty); }
            set { SetValue(RankProperty, value); }
        }
        /// <summary>
        /// Registered as ImageSource while the wrapper uses string, so the types of the two must be
        /// kept in step by callers.
        /// </summary>
        public static readonly DependencyProperty IconProperty = DependencyProperty.Register("Icon", typeof(ImageSource), typeof(RankIcon), new PropertyMetadata());
        public string Icon
        {
            get { return (string)GetValue(IconProperty); }
            set { SetValue(IconProperty, value); }
        }
        public RankIcon()
            :base()
        {
            // Replaces this control's resource dictionary with the rank icon theme, so resources
            // set before construction are lost.
            Resources = (ResourceDictionary)Application.LoadComponent(new Uri("AStoreUI;component/Themes/AStoreRankIcon.xaml", UriKind.Relative));

        }
 
    }
}
