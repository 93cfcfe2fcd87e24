using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;

namespace Kies.Plugin.DeviceHost.BatchImportExport.BatchConverter
{
   public static class BatchConverterUtil
   {
      /// <summary>
      /// The batch service that a converter parameter names ("Contacts", "Music", ...); Unknown
      /// for any other parameter.
      /// </summary>
      public static BatchServiceType GetType(object parameter)
      {
         if (parameter is BatchServiceType)
         {
            return (BatchServiceType)parameter;
         }

         BatchServiceType type;
         if (parameter is string && Enum.TryParse((string)parameter, true, out type))
         {
            return type;
         }
         return BatchServiceType.Unknown;
      }

      /// <summary>
      /// One state of the batch service that the parameter names: its visibility in a List of
      /// BatchService, or the check, enabled flag or task status of its item in the collection
      /// of BatchItem (false, or TaskStatus.None, when the collection holds no such item).
      /// </summary>
      public static object GetValue(object value, object parameter, StateValue state)
      {
         BatchServiceType type = GetType(parameter);
         if (state == StateValue.Visbility)
         {
            return ReturnVisibility(value, type);
         }

         BatchItem found = null;
         ObservableCollection<BatchItem> items = value as ObservableCollection<BatchItem>;
         if (items != null)
         {
            found = items.FirstOrDefault(a => a.ItemType == type);
         }

         switch (state)
         {
            case StateValue.Checked:
               return found != null && found.ItemChecked;
            case StateValue.Enabled:
               return found != null && found.ItemEnable;
            default:
               return found != null ? found.TaskStatus : Kies.Interface.MainUI.TaskStatus.None;
         }
      }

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
