/*
 * Pairs a container name with a public ObservableCollection of ChelseaSpec entries that stays null
 * until assigned.
 */
using System.Collections.ObjectModel;

namespace CalleVex.Widget.VideoConverter
{
	public class Containers
	{
		private string _ChelseaContainer ;		// Chelsea Match Containers container
		public ObservableCollection<ChelseaSpec> _ChelseaSpecList;

		public string Container
		{
			get { return _ChelseaContainer; }
			set { _ChelseaContainer = value; }
		}
	}
}
