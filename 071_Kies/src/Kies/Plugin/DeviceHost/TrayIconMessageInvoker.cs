/*
 * Reaches the tray icon manager and the shutdown routine inside the running WPF application by
 * reflection, looking up each type, method or property by its string name at run time. If a lookup
 * finds nothing, the call does nothing. Every method except ShutdownKies wraps its work in an
 * empty catch, so failures there are silent.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows;

namespace Kies.Plugin.DeviceHost
{
    internal static class TrayIconMessageInvoker
    {
        public static void ShowMessage(String message)
        {
            try
            {
                
                // If Application.Current is null, this line throws, and the empty catch below
                // swallows it, so the call simply does nothing.
                Assembly asm = Application.Current.GetType().Assembly ;
                if (null != asm)
                {
                    Type t = asm.GetType("Kies.TrayIcon.TrayIconManager");
                    if (null != t)
                    {
                        // Picks the first public method named ShowBalloonMessage that has exactly
                        // one parameter, which tells it apart from the four-parameter overload
                        // used in the next method.
                        MethodInfo info = ((MethodInfo[])t.GetMethods()).FirstOrDefault(mi => mi.Name == "ShowBalloonMessage" && mi.GetParameters().Count() == 1);
                        if (info != null)
                        {
                            // The Type object is passed as the invocation target, which reflection
                            // ignores when the method is static.
                            info.Invoke(t, new object[] { message });
                        }
                    }
                }
            }
            catch {}
            
        }

        public static void ShowMessage(String message, String title, int durationMS, Action nomorePopupCallback)
        {
            try
            {

                Assembly asm = Application.Current.GetType().Assembly;
                if (null != asm)
                {
                    Type t = asm.GetType("Kies.TrayIcon.TrayIconManager");
                    if (null != t)
                    {
                        // The argument array below must match the parameter order of this
                        // four-parameter overload: message, title, durationMS, then the callback.
                        MethodInfo info = ((MethodInfo[])t.GetMethods()).FirstOrDefault(mi => mi.Name == "ShowBalloonMessage" && mi.GetParameters().Count() == 4);
                        if (info != null)
                        {
                            info.Invoke(t, new object[] { message, title, durationMS, nomorePopupCallback });
                        }
                    }
                }
            }
            catch { }

        }

        public static void SetTooltipText(String message)
        {
            try
            {
                Assembly asm = Application.Current.GetType().Assembly;
                if (null != asm)
                {
                    Type t = asm.GetType("Kies.TrayIcon.TrayIconManager");
                    if (null != t)
                    {
                        // GetMethod by name alone throws AmbiguousMatchException if several
                        // overloads share the name; the catch below turns that into a no-op.
                        MethodInfo info = t.GetMethod("SetTooltipText");
                        if (info != null)
                        {
                            info.Invoke(t, new object[] { message });
                        }
                    }
                }
            }
            catch { }
        }

        public static void ShutdownKies()
        {
            // Unlike the other methods, nothing here is caught, so an exception from the invoked
            // method reaches the caller wrapped in a TargetInvocationException.
            if(Application.Current != null)
            {
                MethodInfo info = Application.Current.GetType().GetMethod("ShutdownKies");
                if(info != null)
                {
                    // Invoked on the application instance itself, with null arguments for a
                    // parameterless method.
                    info.Invoke(Application.Current, null);
                }
            }
           
        }

        public static void SetTrayIconBackupCancelAction(Action cancelAction)
    	{
    		try
    		{
    			Assembly asm = Application.Current.GetType().Assembly;
    			if(null != asm)
    			{
    				Type t = asm.GetType("Kies.TrayIcon.TrayIconManager");
    				if(null != t)
    				{
    					PropertyInfo info = t.GetProperty("CancelAction");
    					if(info != null)
    					{
    						// As with the method calls, the Type object is the target, which
    						// reflection ignores for a static property.
    						info.SetValue(t, cancelAction, null);
    					}
    				}
    			}
    		}
    		catch
    		{ }
    	}
    }
}
