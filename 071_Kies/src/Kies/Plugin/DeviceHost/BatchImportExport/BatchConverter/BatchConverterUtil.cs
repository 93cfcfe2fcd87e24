using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace Kies.Plugin.DeviceHost.BatchImportExport.BatchConverter
{
   public static class BatchConverterUtil
   {
      private static Visibility ReturnVisibility(object value, BatchServiceType type)
      {
         // Unknown is always collapsed, even when the list holds an item of that type.
         if (type == BatchServiceType.Unknown)
         {
            return Visibility.Collapsed;
         }

         // Throws InvalidCastException if value is not a List of BatchService; a null value throws
         // inside Any.
         if (((List<BatchService>)value).Any(a => a.Type == (BatchServiceType)type))
         {
            return Visibility.Visible;
         }
         else
         {
            return Visibility.Collapsed;
         }
      }
   }
}
