/*
 * A WPF control with two string dependency properties, Rank and Icon, whose visual resources come
 * from a theme dictionary loaded in the constructor.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace AStoreUI.Controls
{
    public class RankIcon : Control
    {
        /// <summary>
        /// No default value is given, so Rank reads as null until something sets it.
        /// </summary>
        public static readonly DependencyProperty RankProperty = DependencyProperty.Register("Rank", typeof(string), typeof(RankIcon), new PropertyMetadata());
        public string Rank
        {
            get { return (string)GetValue(RankProperty); }
            set { SetValue(RankProperty, value); }
        }
        /// <summary>
        /// Registered as string, the same type as the wrapper.
        /// </summary>
        public static readonly DependencyProperty IconProperty = DependencyProperty.Register("Icon", typeof(string), typeof(RankIcon), new PropertyMetadata());
        public string Icon
        {
            get { return (string)GetValue(IconProperty); }
            set { SetValue(IconProperty, value); }
        }
        public RankIcon()
            :base()
        {
            // This replaces the instance's Resources with the dictionary from the relative pack
            // URI rather than merging into it; LoadComponent throws if that resource is missing
            // from the AStoreUI assembly, so construction would fail.
            Resources = (ResourceDictionary)Application.LoadComponent(new Uri("AStoreUI;component/Themes/AStoreRankIcon.xaml", UriKind.Relative));

        }
 
    }
}
