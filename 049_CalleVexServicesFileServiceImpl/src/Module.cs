using System;
using System.Windows;
using System.Windows.Media;
using System.Runtime.InteropServices;

using CalleVex.Common;
using CalleVex.Common.Interfaces;
using CalleVex.Common.Interfaces.FileService;
using CalleVex.Services.FileServiceImpl.CoreWrapper;

namespace CalleVex.Services.FileServiceImpl
{
	class Module : IModule, IFileServiceModule
	{
		#region ======  생성자  ======

		public Module()
		{
		}

		#endregion

		#region ======  IModule 인적 스페이스 구현  ======

		public void Initialize()
		{
			ServiceManager.Register<IFileService_>(FileService_.Instance());
		}

		/// <summary>
		/// Releases the COM service pool (a stand-in, being no COM object, is only dropped) before
		/// the service manager and the file service instance are torn down, then clears the field
		/// so the pool is not reused.
		/// </summary>
		public void DeInitialize()
		{
			if (Marshal.IsComObject(DevFileServiceWrapper._devFileServicePool))
				Marshal.ReleaseComObject(DevFileServiceWrapper._devFileServicePool);
			DevFileServiceWrapper._devFileServicePool = null;
			
			ServiceManager.DeInitialize();
			FileService_.DeInstance();
		}

		/// <summary>
		/// Same shutdown order as the parameterless overload; the flag is ignored.
		/// </summary>
		public void DeInitialize(Boolean bConnectionClose)
		{
			if (Marshal.IsComObject(DevFileServiceWrapper._devFileServicePool))
				Marshal.ReleaseComObject(DevFileServiceWrapper._devFileServicePool);
			DevFileServiceWrapper._devFileServicePool = null;

			ServiceManager.DeInitialize();
			FileService_.DeInstance();
		}

		#endregion

        #region ======  IFileServiceModule 인적 스페이스 구현  ======

        /// <summary>
        /// The window given here is passed to the wrapper, which delivers file service events to
        /// it.
        /// </summary>
        public void RegisterEventWindow(Visual visual)
        {
            DevFileServiceWrapper.RegisterEventWindow(visual);
        }

        #endregion
    }
}
