/*
 * Extends the plugin base with a device host link and hooks that device plugins override: reload,
 * listed status, metadata, loading animation, PC-file checks and device DB saving. Every base hook
 * does nothing, except CheckNotSavePCFile, which accepts every file. IsEnabled reports its changes
 * through the inherited notifier.
 */
using Kies.Interface.Device;
using Kies.Interface.Framework;
using Kies.Interface.MainUI;

namespace Kies.Interface.Framework
{
	public abstract class DevicePluginBase : PluginBase, IDevicePlugin, IPlugin
	{
		private bool _isDispose = false;
		private bool _isEnabled = true;

		/// <summary>
		/// This constructor leaves DeviceHost null, so DeviceHelper returns null until a host is
		/// assigned.
		/// </summary>
		public DevicePluginBase(IPluginHost pluginHost) : base(pluginHost)
		{
		}

		public DevicePluginBase(IPluginHost pluginHost, IDeviceHost deviceHost) : base(pluginHost)
		{
			this.DeviceHost = deviceHost;
		}

		public IDeviceHost DeviceHost { get; set; }
		public bool IsGetMetaData { get; set; }

		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
		public virtual void NeedReload() { }

		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
		public virtual void SetListedStatus() { }

		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
		public virtual void GetMetadata() { }

		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
		public virtual void ShowLoadingAnimation(bool Active) { }

		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
		public virtual bool CheckNotSavePCFile(FileInfo_ fileInfo)
		{
			// The base ignores fileInfo and returns true for every file.
			return true;
		}

		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
		public virtual void SaveDeviceDBForTransferPC(CallbackInfo info) { }

		public bool IsDispose
		{
			get { return _isDispose; }
			set { _isDispose = value; }
		}

		public DeviceServiceEnum DeviceServiceType { get; set; }

		public IDeviceHelper DeviceHelper
		{
			get
			{
				// The helper is read from the host on each access, so replacing DeviceHost changes
				// the helper too.
				if (DeviceHost != null)
					return DeviceHost.DeviceHelper;
				else
					return null;
			}
		}

		public bool IsEnabled
		{
			get
			{
				return _isEnabled;
			}
			set
			{
				// PropertyChanged is raised only on a real change, so setting the same value
				// raises nothing.
				if (_isEnabled != value)
				{
					_isEnabled = value;
					NotifyPropertyChanged("IsEnabled");
				}
			}
		}
	}
}
