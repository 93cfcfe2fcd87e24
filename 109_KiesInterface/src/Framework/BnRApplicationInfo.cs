/*
 * Describes one application for backup and restore as a set of settable values: identity, size,
 * type, version, paths, icon bytes, status, and UI flags for checking, enabling and loading. No
 * property raises change notifications, so bound views do not refresh on their own when a value
 * changes.
 */
using Kies.Interface.MainUI;
using System.Windows.Controls;
using System.Windows.Resources;
using System.Xml.XPath;

using Kies.Interface.Util;

namespace Kies.Interface.Framework
{
	public class BnRApplicationInfo
	{
		/// <summary>
		/// These public fields sit beside the properties and are neither read nor written anywhere
		/// in this class.
		/// </summary>
		public bool IsTransferred;
		public bool _isLoadingRequested;

		public string ApplicationPath
		{
			get
			{
				return _applicationPath;
			}

			set
			{
				_applicationPath = value;
			}
		}

		public string ApplicationID
		{
			get
			{
				return _applicationID;
			}

			set
			{
				_applicationID = value;
			}
		}

		public string ApplicationName
		{
			get
			{
				return _applicationName;
			}

			set
			{
				_applicationName = value;
			}
		}

		/// <summary>
		/// The size is an unsigned 32-bit value, so it cannot be negative and tops out near 4 GB.
		/// </summary>
		public uint ApplicaionSize
		{
			get
			{
				return _applicaionSize;
			}

			set
			{
				_applicaionSize = value;
			}
		}

		public string ApplicationType
		{
			get
			{
				return _applicationType;
			}

			set
			{
				_applicationType = value;
			}
		}

		public string ApplicationVersion
		{
			get
			{
				return _applicationVersion;
			}

			set
			{
				_applicationVersion = value;
			}
		}

		public string ApplicationDriveName
		{
			get
			{
				return _applicationDriveName;
			}

			set
			{
				// A null assignment is ignored and the previous value is kept, so this property
				// never returns null; it starts as an empty string.
				if (value != null)
				{
					_applicationDriveName = value;
				}
			}
		}

		public string ApplicationTypeCategory
		{
			get
			{
				return _applicationTypeCategory;
			}

			set
			{
				// Same null guard as ApplicationDriveName: null keeps the empty-string default or
				// the last value.
				if (value != null)
				{
					_applicationTypeCategory = value;
				}
			}
		}

		public string ApplicationDataPath
		{
			get
			{
				return _applicationDataPath;
			}

			set
			{
				_applicationDataPath = value;
			}
		}

		public string ApplicationFullPath
		{
			get
			{
				return _applicationFullPath;
			}

			set
			{
				_applicationFullPath = value;
			}
		}

		public bool IsChecked
		{
			get
			{
				return _isChecked;
			}

			set
			{
				_isChecked = value;
			}
		}

		public bool IsEnable
		{
			get
			{
				return _isEnable;
			}

			set
			{
				_isEnable = value;
			}
		}

		public bool IsExist
		{
			get
			{
				return _isExist;
			}

			set
			{
				_isExist = value;
			}
		}

		public int LoadCount
		{
			get
			{
				return _loadCount;
			}

			set
			{
				_loadCount = value;
			}
		}

		public byte[] AppIcon
		{
			get
			{
				return _appIcon;
			}

			set
			{
				_appIcon = value;
			}
		}

		public uint Status
		{
			get
			{
				return _status;
			}

			set
			{
				_status = value;
			}
		}

		/// <summary>
		/// Fields without initializers start at their defaults: null strings and icon, zero size,
		/// load count and status, and unchecked.
		/// </summary>
		private string _applicationPath;
		private string _applicationID;
		private string _applicationName;
		private uint _applicaionSize;
		private string _applicationType;
		private string _applicationVersion;
		private string _applicationDriveName = "";
		private string _applicationTypeCategory = "";
		private string _applicationDataPath = "";
		private string _applicationFullPath = "";
		/// <summary>
		/// New entries start enabled and marked as existing until a caller clears these flags.
		/// </summary>
		private bool _isEnable = true;
		private bool _isExist = true;
		private bool _isChecked;
		private int _loadCount;
		private byte[] _appIcon;
		private uint _status;
	}
}
