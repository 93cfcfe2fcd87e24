/*
 * Extends GridViewColumn with three dependency properties that mark a column for sorting and
 * grouping: the property to sort by, whether it is the default sort column, and the property to
 * group by. The class only stores these values; sorting and grouping are done by whatever reads
 * them.
 */
using System.Windows;
using System.Windows.Controls;

namespace StoreUI_ko_KR.ListViewControl
{
	public class SortGridViewColumn : GridViewColumn
	{
		/// <summary>
		/// Defaults to an empty string, which leaves no sort property set for the column.
		/// </summary>
		public static readonly DependencyProperty SortPropertyNameProperty =
			DependencyProperty.Register("SortPropertyName", typeof(string), typeof(SortGridViewColumn), new UIPropertyMetadata(""));
		
		/// <summary>
		/// Sort할 프로퍼티 이름
		/// SortColumn.SortPropertyName="Name"
		/// </summary>
		public string SortPropertyName
		{
			get { return (string)GetValue(SortPropertyNameProperty); }
			set { SetValue(SortPropertyNameProperty, value); }
		}

		/// <summary>
		/// Defaults to false; set it to true on the column that should be sorted first.
		/// </summary>
		public static readonly DependencyProperty IsDefaultSortColumnProperty =
			DependencyProperty.Register("IsDefaultSortColumn", typeof(bool), typeof(SortGridViewColumn), new UIPropertyMetadata(false));
		
		/// <summary>
		/// 기본소트 컬럼인 경우
		/// SortColumn.IsDefaultSortColumn="True"
		/// </summary>
		public bool IsDefaultSortColumn
		{
			get { return (bool)GetValue(IsDefaultSortColumnProperty); }
			set { SetValue(IsDefaultSortColumnProperty, value); }
		}

		/// <summary>
		/// Defaults to an empty string, which leaves no grouping property set.
		/// </summary>
		public static readonly DependencyProperty GroupPropertyNameProperty =
			DependencyProperty.Register("GroupPropertyName", typeof(string), typeof(SortGridViewColumn), new UIPropertyMetadata(""));
		
		/// <summary>
		/// 그룹핑 할 프로퍼티 이름
		/// SortColumn.GroupPropertyName="UserName"
		/// </summary>
		public string GroupPropertyName
		{
			get { return (string)GetValue(GroupPropertyNameProperty); }
			set { SetValue(GroupPropertyNameProperty, value); }
		}
	}
}
