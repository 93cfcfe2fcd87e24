/*
 * Keeps one process-wide service instance per interface type in a static dictionary. Register
 * stores or replaces that instance, Resolve looks it up by the same type, and DeInitialize
 * disposes or clears the two core services when they are present. KillCoreJunkProcesses separately
 * ends any running processes that have one of five fixed names.
 */
using System;
using System.Collections.Generic;
using CalleVex.Common.Interfaces.DeviceManagement;
using CalleVex.Common.Interfaces.DeviceDataService;
using System.Diagnostics;

namespace CalleVex.Common
{
    public class ServiceManager
    {
        /// <summary>
        /// Entries are keyed by the generic type argument given to Register, not by the object's
        /// runtime type, so Resolve must be called with that same type.
        /// </summary>
        private static readonly Dictionary<Type, object> _services = new Dictionary<Type, object>();
        public static bool SearchPopped = false;

        ~ServiceManager()
        {
        }

        /// <summary>
        /// Dispose Core자원
        /// </summary>
        public static void DeInitialize()
        {
            // Services are disposed but left in the dictionary, so a later Resolve still returns
            // the disposed instance.
            if (_services.ContainsKey(typeof(IDeviceManagement)))
            {
                IDeviceManagement IDM = Resolve<IDeviceManagement>();
                IDM.Dispose();
            }
            if (_services.ContainsKey(typeof(IDeviceDataService)))
            {
                IDeviceDataService IDDS = Resolve<IDeviceDataService>();
                IDDS.Dispose();
            }

        }


        /// <summary>
        /// Dispose Core자원
        /// </summary>
        public static void DeInitialize(bool bConnectionClose)
        {
            // true behaves like the parameterless overload; false calls Clear on the device
            // management service instead of disposing it, while the data service is disposed in
            // both branches.
            if (bConnectionClose)
            {
                if (_services.ContainsKey(typeof(IDeviceManagement)))
                {
                    IDeviceManagement IDM = Resolve<IDeviceManagement>();
                    IDM.Dispose();
                }
                if (_services.ContainsKey(typeof(IDeviceDataService)))
                {
                    IDeviceDataService IDDS = Resolve<IDeviceDataService>();
                    IDDS.Dispose();
                }

            }
            else
            {
                if (_services.ContainsKey(typeof(IDeviceManagement)))
                {
                    IDeviceManagement IDM = Resolve<IDeviceManagement>();
                    IDM.Clear();
                }
                if (_services.ContainsKey(typeof(IDeviceDataService)))
                {
                    IDeviceDataService IDDS = Resolve<IDeviceDataService>();
                    IDDS.Dispose();
                }


            }


        }

        /// <summary>
        /// 서비스 조회
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public static T Resolve<T>()
        {
            int count = _services.Count;
            bool n = _services.ContainsKey(typeof(T));

            // Any failure, whether a missing key or a stored object that is not a T, returns
            // default(T), which is null for reference types.
            T rsvlt = default(T);
            try
            {
                rsvlt = (T)_services[typeof(T)];

                return rsvlt;
            }
            catch
            {
                return rsvlt;
            }
        }

        /// <summary>
        /// 서비스 등록
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="service"></param>
        public static void Register<T>(object service)
        {
            // Removing first lets a second registration for the same type replace the earlier one
            // instead of throwing on Add.
            if (_services.ContainsKey(typeof(T)))
                _services.Remove(typeof(T));

            _services.Add(typeof(T), service);
        }
		#region 종료되지 않은 코어 프로세스 정리
        public static void KillCoreJunkProcesses()
        {
            List<string> ProcessNameList = new List<string>();
            ProcessNameList.Add("ConnectionManager");
            ProcessNameList.Add("DeviceDataService");
            ProcessNameList.Add("DeviceManager");
            ProcessNameList.Add("HSPConnection");
            ProcessNameList.Add("NPSAgent");
            Process[] targetProcesses;

            foreach (string targetProcessName in ProcessNameList)
            {
                targetProcesses = Process.GetProcessesByName(targetProcessName);

                foreach (Process targetProcess in targetProcesses)
                {
                    // Each process is handled in its own try, so a kill that fails, for example
                    // when the process has already exited, is logged and the loop moves on to the
                    // rest.
                    try
                    {
                        if (targetProcess.ProcessName == targetProcessName)
                        {
                            // The {0:d} specifier has no effect on a string argument, so the name
                            // is written as is.
                            Trace.WriteLine(String.Format("Killed Process Name:{0:d},Killed Process ID:{1}", targetProcess.ProcessName, targetProcess.Id));
                            targetProcess.Kill();
                        }
                    }
                    catch (Exception ex)
                    {
                        Trace.WriteLine("Killed KillCoreJunkProcesses Error");
                    }
                }
            }
        }

		#endregion
    }
}
