/*
 * Describes one display language by name, locale and folder path, with an installed flag.
 */
using System;
using Kies.MVVM;
using System;
namespace Kies.MainFrame
{
	[Serializable()]
	public class LanguageInfo : ViewModelBase
	{
		private string _Name;
		private string _Locale;
		private string _FolderPath;
		private bool _IsInstalled;
		public string Name
		{
			get
			{
				return _Name;
			}
			set
			{
				_Name = value;
			}
		}
		public string Locale
		{
			get
			{
				return _Locale;
			}
			set
			{
				_Locale = value;
			}
		}
		/// <summary>
		/// Only IsInstalled notifies on change; Name, Locale and FolderPath are set silently.
		/// </summary>
		public bool IsInstalled
		{
			get
			{
				return _IsInstalled;
			}
			set
			{
				_IsInstalled = value;
				OnPropertyChanged("IsInstalled");
			}
		}
		public string FolderPath
		{
			get
			{
				return _FolderPath;
			}
			set
			{
				_FolderPath = value;
			}
		}

		public LanguageInfo()
		{

		}

		/// <summary>
		/// This constructor leaves FolderPath null and IsInstalled false.
		/// </summary>
		public LanguageInfo(string Name, string Locale)
		{
			this.Name = Name;
			this.Locale = Locale;

		}
	}
}
