/*
 * Debug aid that tracks objects through weak references and lists them in a
 * ReferenceMonitorWindow, showing whether each is still alive and its GC generation.
 * StartReferenceMonitor must run first, because AddReference ignores every object until it has.
 * Items are created and added on the application dispatcher at ContextIdle priority.
 */
using System;
using System.Windows;
using System.Windows.Controls;


namespace CalleVex.Common.Util
{
    public class ReferenceMonitorItem
    {
        /// <summary>
        /// The weak reference does not keep its target alive, so listing an object never delays its
        /// collection. _objectName keeps the last ToString text so there is something to show once
        /// the target is gone.
        /// </summary>
        public WeakReference _referenceObject;
        public string _objectName;

        public ReferenceMonitorItem(object referenceObject)
        {
            _referenceObject = new WeakReference(referenceObject);
            _objectName = referenceObject.ToString();
        }

        public override string ToString()
        {
            if (_referenceObject.IsAlive)
            {
                try
                {
                    _objectName = _referenceObject.Target.ToString();
                }
                catch (Exception)
                {

                }

                // GC.GetGeneration receives the WeakReference and so reports the target's
                // generation, giving text such as "Foo(2th Gen) : is Alive".
                string str = _objectName + "(" + GC.GetGeneration(_referenceObject) + "th Gen) : is Alive";
                return str;
            }
            else
            {
                return _objectName + " : is Garbage Collected-------------";
            }
        }
    }

    public class ReferenceMonitor
    {
        private static ReferenceMonitorWindow _monitorWindow;
        private static bool _isAvailable = false;

        public static void StartReferenceMonitor()
        {
            _monitorWindow = new ReferenceMonitorWindow();
            _isAvailable = true;
            _monitorWindow.Show();
        }

        public static void AddReference(object referenceObject)
        {
            if (_isAvailable == true)
            {
                if (referenceObject != null)
                {
                    if (_monitorWindow != null)
                    {
                        // The item is built inside the queued action, so the closure holds
                        // referenceObject strongly until the dispatcher runs it.
                        Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.ContextIdle, (Action)(() =>
                        {
                            ReferenceMonitorItem item = new ReferenceMonitorItem(referenceObject);
                            _monitorWindow.AddListItem(item);
                        }));
                    }
                }
            }
        }
    }
}
