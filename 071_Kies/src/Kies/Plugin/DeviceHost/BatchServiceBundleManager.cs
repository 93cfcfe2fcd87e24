/*
 * Keeps an observable list of batch service bundles and marks which of their services can be
 * transferred. DeleteBundle clears a bundle's backup folder before removing it from the list, and
 * logs any exception and returns false. ValidateCanNotTransferService walks every service in every
 * bundle. It sets each one to Ready when its own type, or a related type from fixed pairings, is a
 * key of the given dictionary, and to CanNotTransfer otherwise.
 */
using Kies.Common.Util;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Kies.Plugin.DeviceHost
{
    public class BatchServiceBundleManager : ObservableCollection<BatchServiceBundle>
    {
        public bool DeleteBundle(BatchServiceBundle deleteBundle)
        {
            try
            {
                // Cleanup runs before removal, so if it throws, Remove is skipped and the bundle
                // stays listed.
                deleteBundle.CleanUptheBackupFolder();
                // As an ObservableCollection, removal raises a collection-change notification for
                // bound views.
                Remove(deleteBundle);
                return true;
            }
            catch (Exception ex)
            {
                // Any failure, in cleanup or removal, ends here and is reported only through the
                // false result.
                OBRARENLogger.Log(ex.ToString());
                return false;
            }
        }


        /// <summary>
        /// Only the dictionary's keys are read, never its values, and every item's State is
        /// overwritten.
        /// </summary>
        public void ValidateCanNotTransferService(Dictionary<BatchServiceType, string> supDic)
        {
            foreach (BatchServiceBundle batchBundle in this)
                foreach (BatchService item in batchBundle.ItemList)
                {
                    // A direct type match wins before any of the related-type pairings below are
                    // tried.
                    if (supDic.ContainsKey(item.Type))
                        item.State = BatchServiceState.Ready;
                    else
                    {
                        // For example, a Memo item with only SMemo supported becomes Ready, while
                        // a Calendar item with only Task supported becomes CanNotTransfer.
                        // Calllog, Wallpaper and Alarm items become Ready even when their type is
                        // absent.
                        if (item.Type == BatchServiceType.Memo && supDic.ContainsKey(BatchServiceType.SMemo))
                            item.State = BatchServiceState.Ready;
                        else if (item.Type == BatchServiceType.Task && supDic.ContainsKey(BatchServiceType.SPlanner))
                            item.State = BatchServiceState.Ready;
                        else if (item.Type == BatchServiceType.Calendar && supDic.ContainsKey(BatchServiceType.SPlanner))
                            item.State = BatchServiceState.Ready;
                        else if (item.Type == BatchServiceType.SPlanner && (supDic.ContainsKey(BatchServiceType.Calendar) || supDic.ContainsKey(BatchServiceType.Task)))
                            item.State = BatchServiceState.Ready;
                        else if (item.Type == BatchServiceType.SMemo2 && (supDic.ContainsKey(BatchServiceType.SNote) || supDic.ContainsKey(BatchServiceType.TMemo2) || supDic.ContainsKey(BatchServiceType.SNote3)))
                            item.State = BatchServiceState.Ready;
                        else if (item.Type == BatchServiceType.SNote && (supDic.ContainsKey(BatchServiceType.SMemo2) || supDic.ContainsKey(BatchServiceType.TMemo2) || supDic.ContainsKey(BatchServiceType.SNote3)))
                            item.State = BatchServiceState.Ready;
                        else if (item.Type == BatchServiceType.TMemo2 && (supDic.ContainsKey(BatchServiceType.SMemo2) || supDic.ContainsKey(BatchServiceType.SNote) || supDic.ContainsKey(BatchServiceType.SNote3)))
                            item.State = BatchServiceState.Ready;
                        else if (item.Type == BatchServiceType.Memo && supDic.ContainsKey(BatchServiceType.TMemo2))
                            item.State = BatchServiceState.Ready;
                        else if ((item.Type == BatchServiceType.Calllog || item.Type == BatchServiceType.Wallpaper || item.Type == BatchServiceType.Alarm))
                            item.State = BatchServiceState.Ready;
                        else
                            item.State = BatchServiceState.CanNotTransfer;
                    }
                }
        }
    }
}
