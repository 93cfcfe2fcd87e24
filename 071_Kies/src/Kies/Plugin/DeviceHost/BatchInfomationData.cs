/*
 * Keeps a version string and an observable list of backup items, and runs list-wide operations on
 * them. DeleteBundle deletes an item's backup folder before taking the item out of the list.
 * ValidateCanNotTransferService passes the same support dictionary to every item, so each item
 * marks its own services.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

using Kies.Common.Util;

namespace Kies.Plugin.DeviceHost
{
    [Serializable()]
    public class BatchInfomationData

    {
        public string Version { get; set; }
        public ObservableCollection<BatchInfomationItem> ItemsList { get; set; }

        public BatchInfomationData()
        {
            ItemsList = new ObservableCollection<BatchInfomationItem>();
        }

        public void Add(BatchInfomationItem item)
        {
            ItemsList.Add(item);
        }

        public void Delete(BatchInfomationItem item)
        {
            ItemsList.Remove(item);
        }

        /// <summary>
        /// Returns false only when something outside the folder delete throws, such as a null item.
        /// The folder delete logs and swallows its own errors, so the item is still removed when
        /// its folder cannot be deleted.
        /// </summary>
        public bool DeleteBundle(BatchInfomationItem deleteInfoItem)
        {
            try
            {
                deleteInfoItem.CleanUptheBackupFolder();
                ItemsList.Remove(deleteInfoItem);
                return true;
            }
            catch (Exception e)
            {
                OBRARENLogger.Log(e.ToString());
                return false;
            }            
        }

        public void ValidateCanNotTransferService(Dictionary<BatchServiceType, string> supDic)
        {
            foreach (BatchInfomationItem item in ItemsList)
                item.ValidateCanNotTransferService(supDic);
        }

    }

}
