/*
 * Plain data holder pairing a description with a resource dictionary and a preferred data grid
 * background brush.
 */
#region Using

using System.Windows;		//ResourceDictionary 사용.
using System.Windows.Media;	//Brush 사용.

#endregion

namespace CalleVex.Widget.MusicPlayer
{
	public class PresetItem
	{
		public string Description
		{
			get;
			set;
		}

		public ResourceDictionary ResourceDictionary
		{
			get;
			set;
		}

		public System.Windows.Media.Brush PreferredDataGridBackgroundBrush
		{
			get;
			set;
		}
	}
}
