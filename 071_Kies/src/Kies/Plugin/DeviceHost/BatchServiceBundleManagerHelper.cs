/*
 * Loads, merges, checks, sorts and saves the backup and restore history that is kept as XML under
 * the user's application-data folder, and turns that history into runnable bundles of services.
 * The usual read path is LoadInformation or LoadInformationContainKies3: each deserializes the
 * history files, folds in the legacy file and deletes it, then runs ValidateHistory,
 * CheckMessageInfoState, SortByDate and SortByType in that order. LoadManager and
 * GetSelectedBundle turn BatchInfomationItem records into BatchServiceBundle objects, building one
 * BatchService per stored type through GetBatchServiceFromType. The write path goes the other way:
 * the bundle-to-item converters strip or move identity fields, and the SaveInformation overloads
 * serialize the result. All paths share the static folder and file paths declared at the top, and
 * most methods change the objects they are given in place.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.IO;
using Kies.Common.Util;
using System.Windows;
using Kies.Interface.Framework;
using System.Windows.Data;
using Kies.Interface.Device;

namespace Kies.Plugin.DeviceHost
{
    static public class BatchServiceBundleManagerHelper
    {
        /// <summary>
        /// Static fields are initialized in the order they appear, so the derived paths below can
        /// read the folder fields above them; moving a derived field above its folder field would
        /// format it with a null folder. Every path is computed once when the type initializes, so
        /// changing a folder field later does not update the file paths built from it.
        /// </summary>
        public static String DefaultFolderPath = string.Format("{0}\\Quavilor\\Kies\\BatchImportExport", Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData));
        /// <summary>
        /// Formats to the same folder as DefaultFolderPath, so the history XML files and the
        /// default backup location share one directory.
        /// </summary>
        public static String DefaultHistoryStoredFolderPath = string.Format("{0}\\Quavilor\\Kies\\BatchImportExport", Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData));
        public static String DefaultKies3HistoryFolderPath = string.Format("{0}\\Quavilor\\Kies3.0\\BackupHistory", Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData));
        /// <summary>
        /// Legacy history file: both load paths convert its entries through LoadFromOldHistory and
        /// then delete it.
        /// </summary>
        public static String OLDHistoryInfoFilePath = string.Format("{0}\\BatchImportExportInfo.xml", DefaultHistoryStoredFolderPath);        
        /// <summary>
        /// Main history file: SaveInformation(BatchInfomationData) overwrites it and both load
        /// paths read it first.
        /// </summary>
        public static String HistoryInfoFilePath = string.Format("{0}\\BackupHistory.xml", DefaultHistoryStoredFolderPath);
        /// <summary>
        /// Second history file, read only by LoadInformationContainKies3, whose entries are
        /// appended after those of the main file.
        /// </summary>
        public static String Kies3HistoryInfoFilePath = string.Format("{0}\\BackupHistory.xml", DefaultKies3HistoryFolderPath);
        public static String DefaultApplnfoFileName = "ApplicationInfo.xml";
     
        /// <summary>
        /// Unlike the fields, this is rebuilt on every get, so it follows any later assignment to
        /// DefaultFolderPath.
        /// </summary>
        public static string AutoBackupFolderPath
         { 
            get {
                    return string.Format("{0}\\AUTOBACKUP", BatchServiceBundleManagerHelper.DefaultFolderPath); 
                }
            }
        
        /// <summary>
        /// Groups entries in the collection view that SortByDate sets up, so all backups of one
        /// device sit under one heading.
        /// </summary>
        class ModelGroupDescriptor : GroupDescription
        {
            /// <summary>
            /// The group key is the bundle's model name and phone number joined by an underscore;
            /// for model M1 and phone 555 the key is "M1_555". The item must be a
            /// BatchInfomationItem whose BundleInfo is a BatchServiceBuldleInformation, or the
            /// casts yield null and the property reads throw.
            /// </summary>
            public override object GroupNameFromItem(object item, int level, System.Globalization.CultureInfo culture)
            {
                BatchInfomationItem _item = item as BatchInfomationItem;
                BatchServiceBuldleInformation _info = _item.BundleInfo as BatchServiceBuldleInformation;
                return _info.ModelName + "_" + _info.PhoneNumber;
            }
        }

        /// <summary>
        /// Reorders the history list newest first and returns the newest entry, or null when the
        /// data is null or has no entries. LoadInformation calls this after ValidateHistory, so
        /// entries dropped for missing files never become the returned item.
        /// </summary>
        public static BatchInfomationItem SortByDate(this BatchInfomationData manager)
        {
            if (manager != null && manager.ItemsList.Count != 0)
            {
                // The sort runs on a copy, and the copy is then written back into ItemsList, so
                // the bound list is replaced in one clear-and-refill pass.
                List<BatchInfomationItem> tempList = new List<BatchInfomationItem>(manager.ItemsList);
                tempList.Sort(delegate(BatchInfomationItem X, BatchInfomationItem Y)
                {
                    // Multiplying by -1 reverses DateTime.CompareTo: if X was saved later than Y,
                    // CompareTo gives 1, the product is -1, and X sorts ahead of Y.
                    return (X.BundleInfo as BatchServiceBuldleInformation).SavedTime.CompareTo((Y.BundleInfo as BatchServiceBuldleInformation).SavedTime) * -1;
                });

                // The clear runs through the application dispatcher so it executes on the UI
                // thread that owns the collection view bound to ItemsList.
                System.Windows.Application.Current.Dispatcher.Invoke(new Action(() => { manager.ItemsList.Clear(); }));
                tempList.ForEach((item) => { manager.ItemsList.Add(item); });

                // Taken from the sorted copy, so index 0 is the entry with the latest SavedTime;
                // the empty check above keeps this index valid.
                BatchInfomationItem newItem = tempList[0];
                // The default view is the one WPF list controls bind to for ItemsList, so grouping
                // and sorting set here change what the history list displays.
                ListCollectionView coll = CollectionViewSource.GetDefaultView(manager.ItemsList) as ListCollectionView;
                // Grouping and sorting are cleared before being added, so repeated calls do not
                // stack duplicate group or sort descriptions.
                coll.GroupDescriptions.Clear();
                coll.GroupDescriptions.Add(new ModelGroupDescriptor());
                coll.SortDescriptions.Clear();
                // The view also sorts by a property named SavedTime, descending, which keeps
                // entries newest first inside each device group.
                coll.SortDescriptions.Add(new System.ComponentModel.SortDescription("SavedTime", System.ComponentModel.ListSortDirection.Descending));
                // Refresh applies the new grouping and sort to the view at once.
                coll.Refresh();

                return newItem;
            }
            return null;
        }

        /// <summary>
        /// Applies the per-item type sort to every history entry; a null argument does nothing.
        /// </summary>
        public static void SortByType(this BatchInfomationData manager)
        {
            if (manager != null)
            {
                foreach (BatchInfomationItem item in manager.ItemsList)
                {
                    SortByType(item);
                }
            }
        }

        /// <summary>
        /// Orders one entry's service records by their BatchServiceType value so services appear in
        /// a fixed order regardless of the order they were saved in.
        /// </summary>
        public static void SortByType(this BatchInfomationItem item)
        {
            if (item != null)
            {
                item.ItemsInfo.Sort(delegate(BatchInformation X, BatchInformation Y)
                {
                    // Compares the enum values, so the order follows the numeric values of
                    // BatchServiceType.
                    return X.Type.CompareTo(Y.Type);
                });
            }
        }

        /// <summary>
        /// 저장은 Collecton형 BatchServiceBundleManager로 되는데 정렬은 ObservableCollection으로 안되네..
        /// </summary>
        public static void SortByType(this BatchServiceBundle bundle)
        {
            // Same type ordering applied to a live bundle's services; GetSelectedBundle calls this
            // on each bundle it builds before returning it.
            if (bundle != null)
            {
                bundle.ItemList.Sort(delegate(BatchService X, BatchService Y)
                {
                    return X.Type.CompareTo(Y.Type);
                });
            }
        }

        /// <summary>
        /// Reorders the bundle manager newest first by SavedTime through a sorted copy, a clear and
        /// a refill; a null manager does nothing.
        /// </summary>
        public static void SortByDate(this BatchServiceBundleManager manager)
        {
            if (manager != null)
            {
                List<BatchServiceBundle> tempList = new List<BatchServiceBundle>(manager);
                //quick sorting for List<BatchServiceBundle> 
                tempList.Sort(delegate(BatchServiceBundle X, BatchServiceBundle Y)
                {
                    // Negating CompareTo puts later SavedTime values first, as in the other
                    // SortByDate.
                    return X.SavedTime.CompareTo(Y.SavedTime) * -1;
                });

                manager.Clear();
                tempList.ForEach((item) => { manager.Add(item); });
            }
        }


        /// <summary>
        /// Builds the combined history from the main file, the legacy file and the second history
        /// file. Returns empty data when none of the three exists or when any step throws, so a
        /// corrupt file hides all history for this call.
        /// </summary>
        public static BatchInfomationData LoadInformationContainKies3()
        {
            try
            {
                // With none of the three files present there is nothing to merge, so an empty
                // container is returned without logging an error.
                if (!File.Exists(BatchServiceBundleManagerHelper.HistoryInfoFilePath) && !File.Exists(BatchServiceBundleManagerHelper.OLDHistoryInfoFilePath) && !File.Exists(BatchServiceBundleManagerHelper.Kies3HistoryInfoFilePath))
                {
                    OBRARENLogger.Log("HistoryInfo is NoData, HistoryPath Not Exist!");
                    return new BatchInfomationData();
                }

                BatchInfomationData kies2_6 = null;
                BatchInfomationData kies3 = null;

                // The main and legacy files are handled together: the main file is deserialized
                // first and the legacy entries are appended to it.
                if (File.Exists(BatchServiceBundleManagerHelper.HistoryInfoFilePath) || File.Exists(BatchServiceBundleManagerHelper.OLDHistoryInfoFilePath))
                {
                    OBRARENLogger.Log("Start Kies2.6 Historyinfo Check");
                    if (File.Exists(BatchServiceBundleManagerHelper.HistoryInfoFilePath))
                    {
                        // FileMode.Open fails if the file vanished after the existence check; the
                        // outer catch then returns empty data.
                        using (FileStream fileStream = new FileStream(BatchServiceBundleManagerHelper.HistoryInfoFilePath, FileMode.Open))
                        {
                            // XmlResolver is null so the reader does not resolve external
                            // resources referenced by the document.
                            using (System.Xml.XmlReader reader = new System.Xml.XmlTextReader(fileStream) { XmlResolver = null })
                            {
                                // The serializer uses the default namespace passed here; files
                                // written by SaveInformation use the same namespace, so the two
                                // match.
                                System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(typeof(BatchInfomationData), "Kies.Common.Data");
                                kies2_6 = serializer.Deserialize(reader) as BatchInfomationData;
                            }

                        }
                    }
                    OBRARENLogger.Log("End Kies2.6 Historyinfo Check");

                    // A missing main file or a document that does not deserialize to
                    // BatchInfomationData leaves null here; an empty container is used so the
                    // legacy and second-file entries still have somewhere to go.
                    if (kies2_6 == null)
                        kies2_6 = new BatchInfomationData();

                    // The legacy file is deleted right after its entries are converted, so they
                    // survive only in the returned data. A failed delete is ignored, and the file
                    // is then read again on the next load.
                    if (File.Exists(BatchServiceBundleManagerHelper.OLDHistoryInfoFilePath))
                    {
                        //2.01 이전에는 data정보는 .txt로 남겨지던 것이..
                        LoadFromOldHistory(kies2_6);
                        try { File.Delete(BatchServiceBundleManagerHelper.OLDHistoryInfoFilePath); }
                        catch (Exception) { }
                    }
                    
                }

                if (File.Exists(BatchServiceBundleManagerHelper.Kies3HistoryInfoFilePath))
                {
                    OBRARENLogger.Log("Start Kies3.0 Historyinfo Check");
                    // The second file is deserialized on its own and its entries are appended
                    // after the existing ones; the date sort below puts the merged list in order.
                    using (FileStream fileStream = new FileStream(BatchServiceBundleManagerHelper.Kies3HistoryInfoFilePath, FileMode.Open))
                    {
                        using (System.Xml.XmlReader reader = new System.Xml.XmlTextReader(fileStream) { XmlResolver = null })
                        {
                            System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(typeof(BatchInfomationData), "Kies.Common.Data");
                            kies3 = serializer.Deserialize(reader) as BatchInfomationData;
                        }

                    }
                    // Covers the case where only the second file exists, so the branch above never
                    // created the container.
                    if (kies2_6 == null)
                        kies2_6 = new BatchInfomationData();
                    if (kies3 != null)
                    {
                        foreach (var data in kies3.ItemsList)
                        {
                            kies2_6.Add(data);
                        }
                    }
                    OBRARENLogger.Log("End Kies3 Historyinfo Check");
                }

                
                
                // The order matters: invalid entries are dropped first so the date sort's returned
                // newest item and the type sort only ever see entries whose backup files exist.
                OBRARENLogger.Log("Start Data Check & Sort");
                //ex) 어플이 설치되어 있지 않다면 리스트에서 제거 하자.
                ValidateHistory(kies2_6);
                // Marks BnRMessage records as Background when a Message record sits beside them,
                // which keeps them out of GetSelectedBundle's main service loop.
                CheckMessageInfoState(kies2_6);
                //찜찜하지만 가장 최신것이 목록에 바로 위에 오도록 sorting
                SortByDate(kies2_6);
                //Bundle 내의 정보를 기준별로 정렬
                SortByType(kies2_6);
                OBRARENLogger.Log("End Data Check & Sort");

                // Most of this method's work, the legacy cleanup and the checks, matches
                // LoadInformation; only the second history file is extra here.
                return kies2_6;
            }
            catch (Exception e)
            {
                OBRARENLogger.Log(e.ToString());
                return new BatchInfomationData();
            }
        }

        /// <summary>
        /// kies3에서도 읽어야되서.. Description에서 읽지 않도록 하기 위해서..
        /// </summary>
        public static BatchInfomationData LoadInformation()
        {
            
            // Only the main and legacy files count here; the second history file is not read by
            // this method.
            if (!File.Exists(BatchServiceBundleManagerHelper.HistoryInfoFilePath) && !File.Exists(BatchServiceBundleManagerHelper.OLDHistoryInfoFilePath))
            {
                OBRARENLogger.Log("HistoryPath Not Exist!");
                return new BatchInfomationData(); ;
            }

            // Data starts null and is replaced by an empty container when the main file is missing
            // or does not deserialize, so the legacy entries can still be added.
            BatchInfomationData Data = null;
            try
            {
                if (File.Exists(BatchServiceBundleManagerHelper.HistoryInfoFilePath) || File.Exists(BatchServiceBundleManagerHelper.OLDHistoryInfoFilePath))
                {
                    if (File.Exists(BatchServiceBundleManagerHelper.HistoryInfoFilePath))
                    {
                        // The open and the deserialization sit inside the try, so a locked or
                        // malformed file ends in the catch and an empty container.
                        using (FileStream fileStream = new FileStream(BatchServiceBundleManagerHelper.HistoryInfoFilePath, FileMode.Open))
                        {
                            using (System.Xml.XmlReader reader = new System.Xml.XmlTextReader(fileStream) { XmlResolver = null })
                            {
                                System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(typeof(BatchInfomationData), "Kies.Common.Data");
                                Data = serializer.Deserialize(reader) as BatchInfomationData;
                            }

                        }
                    }

                    if (Data == null)
                    {
                        Data = new BatchInfomationData();
                    }

                    // Legacy entries are appended to the main file's entries and the legacy file
                    // is then deleted; a failed delete is ignored.
                    if (File.Exists(BatchServiceBundleManagerHelper.OLDHistoryInfoFilePath))
                    {
                        //2.01 이전에는 data정보는 .txt로 남겨지던 것이..
                        LoadFromOldHistory(Data);
                        try { File.Delete(BatchServiceBundleManagerHelper.OLDHistoryInfoFilePath); }
                        catch (Exception) { }
                    }

                    //ex) 어플이 설치되어 있지 않다면 리스트에서 제거 하자.
                    ValidateHistory(Data);
                    CheckMessageInfoState(Data);

                    //찜찜하지만 가장 최신것이 목록에 바로 위에 오도록 sorting
                    SortByDate(Data);
                    
                    //Bundle 내의 정보를 기준별로 정렬
                    SortByType(Data);
                    
                    return Data;
                }
                else
                {
                    return new BatchInfomationData();
                }
            }
            catch (Exception e)
            {
                OBRARENLogger.Log(e.ToString());
                return new BatchInfomationData();
            }
        }


        /// <summary>
        /// Reads the single-entry history XML stored inside one backup folder. Returns null when
        /// the file is missing or does not deserialize; errors while opening the file are not
        /// caught here and reach the caller.
        /// </summary>
        public static BatchInfomationItem LoadOneInformation(string historyFilePath)
        {
            if (!File.Exists(historyFilePath))
            {
                OBRARENLogger.Log(string.Format("History파일 x : {0}", historyFilePath));
                return null;
            }

            BatchInfomationItem newBundle = null;
            using (FileStream fileStream = new FileStream(historyFilePath, FileMode.Open))
            {
                using (System.Xml.XmlReader reader = new System.Xml.XmlTextReader(fileStream) { XmlResolver = null })
                {
                    try
                    {                            
                        System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(typeof(BatchInfomationItem), "Kies.Common.Data");
                        // The cast yields null when the root is not a BatchInfomationItem, and
                        // that null is returned unchanged.
                        newBundle = serializer.Deserialize(reader) as BatchInfomationItem; 
                    }
                    catch (Exception)
                    {
                        return null;
                    }

                    if (newBundle != null)
                    {
                        // Folder paths are rebuilt from where the file actually lies, since
                        // SaveRestoreInformation writes the entry with its FolderPath cleared;
                        // this also keeps a moved backup folder usable.
                        string folderPath = (new FileInfo(historyFilePath)).DirectoryName;
                        newBundle.BundleInfo.FolderPath = folderPath;
                        foreach (var info in newBundle.ItemsInfo)
                        {
                            info.FolderPath = folderPath;
                            // Every service is reset to Ready because GetSelectedBundle only
                            // builds services for records in the Ready state.
                            info.State = BatchServiceState.Ready;
                        }
                        
                    }

                    
                }
            }

            return newBundle;
        }

        /// <summary>
        /// Converts the legacy XML layout into BatchInfomationItem records and appends them to the
        /// given data. Missing child elements become null strings or zero numbers, but a service
        /// without a readable Type element throws, and the exception reaches the loader's catch.
        /// </summary>
        static private void LoadFromOldHistory(BatchInfomationData Data)
        {
            using (FileStream fileStream = new FileStream(BatchServiceBundleManagerHelper.OLDHistoryInfoFilePath, FileMode.Open))
            {
                if (fileStream.CanRead)
                {
                    using (System.Xml.XmlReader reader = new System.Xml.XmlTextReader(fileStream) { XmlResolver = null })
                    {
                        System.Xml.Linq.XDocument xdoc = System.Xml.Linq.XDocument.Load(reader);
                        // Every element lookup is qualified with this namespace; elements in any
                        // other namespace are treated as absent.
                        System.Xml.Linq.XNamespace _ns1 = "Kies.Common.Data";

                        // When the root element has a different name, Items is null and nothing is
                        // added.
                        var Items = xdoc.Element(_ns1 + "ArrayOfBatchServiceBundle");
                        if (Items != null)
                        {
                            foreach (var Bundle in Items.Elements())
                            {
                                BatchInfomationItem itemListInfo = new BatchInfomationItem();

                                BatchServiceBuldleInformation bundleInfo = new BatchServiceBuldleInformation();
                                bundleInfo.ModelName = GetValueFromElement(_ns1, Bundle, "ModelName");
                                bundleInfo.FolderPath = GetValueFromElement(_ns1, Bundle, "FolderPath");
                                
                                int itemCount = 0;
                                // A missing or non-numeric value makes TryParse return false and
                                // leaves 0, so a bad count never stops the conversion.
                                Int32.TryParse(GetValueFromElement(_ns1, Bundle, "ItemsCount"), out itemCount);
                                bundleInfo.ItemsCount = itemCount;

                                Int64 fileSize = 0;
                                Int64.TryParse(GetValueFromElement(_ns1, Bundle, "FileSize"), out fileSize);
                                bundleInfo.FileSize = fileSize;

                                DateTime savedTime = DateTime.Now;
                                // When the text is missing or unparseable, TryParse sets savedTime
                                // to DateTime.MinValue, so such an entry sorts last in the
                                // newest-first order.
                                DateTime.TryParse(GetValueFromElement(_ns1, Bundle, "SavedTime"), out savedTime);
                                bundleInfo.SavedTime = savedTime;

                                itemListInfo.BundleInfo = bundleInfo;

                                // A bundle is added only when it has an ItemList element; a bundle
                                // without one is skipped entirely, even though its header fields
                                // were read.
                                var ItemList = Bundle.Element(_ns1 + "ItemList");
                                if (ItemList != null)
                                {
                                    foreach (var info in ItemList.Elements())
                                    {
                                        // Enum.Parse throws when the Type element is missing (null
                                        // reference) or names a value that BatchServiceType lacks.
                                        BatchServiceType Type = (BatchServiceType)Enum.Parse(typeof(BatchServiceType), info.Element(_ns1 + "Type").Value);

                                        BatchInformation _info = new BatchInformation();
                                        if (_info != null)
                                        {
                                            _info.Type = Type;
                                            _info.FolderPath = GetValueFromElement(_ns1, info, "FolderPath");
                                            _info.FileName = GetValueFromElement(_ns1, info, "FileName");

                                            int itemsCount = 0;
                                            Int32.TryParse(GetValueFromElement(_ns1, info, "ItemsCount"), out itemsCount);
                                            _info.ItemsCount = itemsCount;

                                            Int64 itemsSize = 0;
                                            Int64.TryParse(GetValueFromElement(_ns1, info, "FileSize"), out itemsSize);
                                            _info.FileSize = itemsSize;

                                            itemListInfo.ItemsInfo.Add(_info);
                                        }
                                    }

                                    // Added once per bundle after all its services are read; a
                                    // bundle whose ItemList is present but empty is still added,
                                    // and ValidateHistory later drops it.
                                    Data.Add(itemListInfo);
                                }
                                
                            }
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Reads the history with LoadInformation and converts it into live bundles, so the second
        /// history file never reaches this overload.
        /// </summary>
        public static BatchServiceBundleManager LoadManager(IDeviceHost devicehost)
        {
            return LoadManager(LoadInformation(), devicehost);
        }
        /// <summary>
        /// Converts data that was already loaded, letting the caller choose which loader produced
        /// it.
        /// </summary>
        public static BatchServiceBundleManager LoadManager(BatchInfomationData Data, IDeviceHost devicehost)
        {
            return LoadBundleManagerFromInfomationDataVer20(Data, devicehost);
        }

        /// <summary>
        /// Same legacy parsing as the other overload, but it builds live BatchServiceBundle objects
        /// with their services instead of history records. Services are created with no device
        /// host, and a type that GetBatchServiceFromType does not map is skipped.
        /// </summary>
        static private void LoadFromOldHistory(BatchServiceBundleManager resultData)
        {
            using (FileStream fileStream = new FileStream(BatchServiceBundleManagerHelper.OLDHistoryInfoFilePath, FileMode.Open))
            {
                if (fileStream.CanRead)
                {
                    using (System.Xml.XmlReader reader = new System.Xml.XmlTextReader(fileStream) { XmlResolver = null })
                    {
                        System.Xml.Linq.XDocument xdoc = System.Xml.Linq.XDocument.Load(reader);
                        System.Xml.Linq.XNamespace _ns1 = "Kies.Common.Data";

                        var Items = xdoc.Element(_ns1 + "ArrayOfBatchServiceBundle");
                        if (Items != null)
                        {
                            foreach (var Bundle in Items.Elements())
                            {
                                BatchServiceBundle runItem = new BatchServiceBundle();
                                runItem.ModelName = GetValueFromElement(_ns1, Bundle, "ModelName");
                                runItem.FolderPath = GetValueFromElement(_ns1, Bundle, "FolderPath");

                                int itemCount = 0;
                                Int32.TryParse(GetValueFromElement(_ns1, Bundle, "ItemsCount"), out itemCount);
                                runItem.ItemsCount = itemCount;

                                Int64 fileSize = 0;
                                Int64.TryParse(GetValueFromElement(_ns1, Bundle, "FileSize"), out fileSize);
                                runItem.FileSize = fileSize;

                                DateTime savedTime = DateTime.Now;
                                DateTime.TryParse(GetValueFromElement(_ns1, Bundle, "SavedTime"), out savedTime);
                                runItem.SavedTime = savedTime;

                                var ItemList = Bundle.Element(_ns1 + "ItemList");
                                if (ItemList != null)
                                {
                                    foreach (var item in ItemList.Elements())
                                    {
                                        BatchServiceType Type = (BatchServiceType)Enum.Parse(typeof(BatchServiceType), item.Element(_ns1 + "Type").Value);
                                        // GetBatchServiceFromType returns null for types outside
                                        // its switch, which is why the result is checked before
                                        // use.
                                        BatchService subItem = GetBatchServiceFromType(Type, null);

                                        if (subItem != null)
                                        {
                                            subItem.Type = Type;
                                            subItem.FolderPath = GetValueFromElement(_ns1, item, "FolderPath");
                                            subItem.FileName = GetValueFromElement(_ns1, item, "FileName");

                                            int itemsCount = 0;
                                            Int32.TryParse(GetValueFromElement(_ns1, item, "ItemsCount"), out itemsCount);
                                            subItem.ItemsCount = itemsCount;

                                            Int64 itemsSize = 0;
                                            Int64.TryParse(GetValueFromElement(_ns1, item, "FileSize"), out itemsSize);
                                            subItem.FileSize = itemsSize;

                                            runItem.Add(subItem);
                                        }
                                    }
                                    // As in the record overload, a bundle is added only when its
                                    // ItemList element exists.
                                    resultData.Add(runItem);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the text of the named child in the given namespace, or null when that child is
        /// absent, so callers can pass the result straight to TryParse.
        /// </summary>
        static private string GetValueFromElement(System.Xml.Linq.XNamespace ns, System.Xml.Linq.XElement Bundle, string ElementName)
        {
            var element = Bundle.Element(ns + ElementName);
            if (element == null)
                return null;

            return element.Value;
        }

        /// <summary>
        /// Turns each history entry into a BatchServiceBundle with one service per stored record.
        /// Only entries whose bundle mode is FUS are converted; entries in other modes are left out
        /// of the result entirely.
        /// </summary>
        static private BatchServiceBundleManager LoadBundleManagerFromInfomationDataVer20(BatchInfomationData Data, IDeviceHost devicehost)
        {
            BatchServiceBundleManager resultData = new BatchServiceBundleManager();

            foreach (var dataItem in Data.ItemsList) // BatchInfomationItem 여러개가 하나의 BundleInfo를 갖는 형태이므로 BundleInfo를 기준으로 루프
            {
                if (dataItem.BundleInfo.Mode == BatchServiceWorkMode.FUS)
                {
                    BatchServiceBundle runItem = new BatchServiceBundle(); //ModelName이 같은 BatchInfomationItem은 하나의 Bundle로
                    runItem.Information = dataItem.BundleInfo; //BundleInfo는 하나만.
                
                    foreach (BatchInformation item in dataItem.ItemsInfo) //BatchInfomationItem의 BatchInformation마다 ItemInformation형으로
                    {
                        // Services are created in Basic mode for the backup purpose, and types
                        // without a mapping return null and are dropped, so a bundle can end up
                        // with fewer services than records.
                        BatchService subItem = GetBatchServiceFromType(item.Type, devicehost);
                        if (subItem != null)
                        {
                            // The stored record becomes the service's Information, so the service
                            // reports the saved folder, file and counts.
                            subItem.Information = item;
                            runItem.Add(subItem);
                        }
                    }
                    resultData.Add(runItem);
                }
            }
            return resultData;
        }

        /// <summary>
        /// 각 Bundle 별 브리핑 Description xml 저장
        /// </summary>
        /// <param name="item"></param>
        public static void SaveRestoreInformation(this BatchInfomationItem item)
        {
            try
            {
                if (item == null || item.BundleInfo == null)
                    return;

                string folderPath = item.BundleInfo.FolderPath;
                string file = string.Format("{0}\\restoreHistoryInfo.xml", folderPath); //백업 파일과 같이 저장
                // FolderPath is cleared on the caller's object before the folder check, so it
                // stays null even when the method returns early below; LoadOneInformation rebuilds
                // it from the file's location.
                item.BundleInfo.FolderPath = null; //데이터 파일에 저장되면 오류남. 속성주기 싫어서..

                // When the folder is gone, nothing is written and the call ends quietly.
                if (!Directory.Exists(folderPath)) //백업이 중간에 취소된 경우
                    return;

                // FileMode.Create overwrites any earlier file of the same name in that folder.
                using (FileStream fileStream = new FileStream(file, FileMode.Create))
                {
                    System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(typeof(BatchInfomationItem), "Kies.Common.Data");
                    // With CheckCharacters off, the writer does not reject characters that are not
                    // valid in XML, so such text in names does not abort the save.
                    var settings = new System.Xml.XmlWriterSettings() { CheckCharacters = false };
                    using (System.Xml.XmlWriter writer = System.Xml.XmlWriter.Create(fileStream, settings))
                    {
                        serializer.Serialize(writer, item);
                    }
                }
            }
            catch (Exception e)
            {
                OBRARENLogger.Log(e.ToString());
            }
        }
        /// <summary>
        /// 각 Bundle 별 브리핑 Description xml 저장
        /// </summary>
        /// <param name="item"></param>
        public static void SaveInformation(this BatchInfomationItem item)
        {
            try
            {
                if (item == null || item.BundleInfo == null)
                    return;

				
                // Unlike SaveRestoreInformation, FolderPath is kept, so the written record still
                // holds its folder path.
                string folderPath = (item.BundleInfo as BatchServiceBuldleInformation).FolderPath;
                string file = string.Format("{0}\\backupHistoryInfo.xml", folderPath); //백업 파일과 같이 저장

                if (!Directory.Exists(folderPath)) //백업이 중간에 취소된 경우
                    return;

                // The IMEI is replaced in place on the caller's object, so each call encrypts
                // whatever BnRIMEI holds at that moment.
                if (item.BundleInfo.BnRIMEI != null)
                {
                    try
                    {
                        string encrypt = Kies.Common.Util.AES.Encrypt(item.BundleInfo.BnRIMEI); ;
                        OBRARENLogger.Log(string.Format("Encrypted IMEI  : {0}", encrypt));
                        // Only a non-empty result replaces the IMEI, and EIMEI is then set to an
                        // empty string; an empty result leaves both fields as they were.
                        if (!string.IsNullOrEmpty(encrypt))
                        {
                            item.BundleInfo.BnRIMEI = encrypt;
                            item.BundleInfo.EIMEI = "";
                        }
                    }  
                    catch (Exception ex)
                    {
                        OBRARENLogger.Log(string.Format(" Encrypt IMEI fail  : {0}", ex.Message));
                        // On a failed encryption, BnRIMEI keeps its previous value and EIMEI is
                        // set to null before the record is written.
                        item.BundleInfo.EIMEI = null;
                    }
                }

                using (FileStream fileStream = new FileStream(file, FileMode.Create))
                {
                    System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(typeof(BatchInfomationItem), "Kies.Common.Data");
                    var settings = new System.Xml.XmlWriterSettings() { CheckCharacters = false };
                    using (System.Xml.XmlWriter writer = System.Xml.XmlWriter.Create(fileStream, settings))
                    {
                        serializer.Serialize(writer, item);
                    }
                }
            }
            catch (Exception e)
            {
                OBRARENLogger.Log(e.ToString());
            }
        }

        /// <summary>
        /// Overwrites the main history file with the given data, creating the history folder first
        /// when needed; null data does nothing and errors are logged and swallowed.
        /// </summary>
        public static void SaveInformation(this BatchInfomationData Data)
        {
            try
            {
                if (Data == null)
                    return;
                if (!Directory.Exists(BatchServiceBundleManagerHelper.DefaultHistoryStoredFolderPath))
                {
                    Directory.CreateDirectory(BatchServiceBundleManagerHelper.DefaultHistoryStoredFolderPath);
                }

                // FileMode.Create replaces the whole file, so any entry missing from Data is gone
                // from the saved history.
                using (FileStream fileStream = new FileStream(BatchServiceBundleManagerHelper.HistoryInfoFilePath, FileMode.Create))
                {
                    System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(typeof(BatchInfomationData), "Kies.Common.Data");
                    var settings = new System.Xml.XmlWriterSettings() { CheckCharacters = false };
                    using (System.Xml.XmlWriter writer = System.Xml.XmlWriter.Create(fileStream, settings))
                    {
                        serializer.Serialize(writer, Data);
                    }
                }

            }
            catch (Exception e)
            {
                OBRARENLogger.Log(e.ToString());
            }
        }

        /// <summary>
        /// Saves bundle-level information together with each service's entry in ItemsInfo.
        /// ValidateHistory removes entries from the live manager before saving.
        /// </summary>
        public static void SaveInformation(this BatchServiceBundleManager data)
        {
            try
            {
                if (data == null)
                    return;
                if (!Directory.Exists(BatchServiceBundleManagerHelper.DefaultHistoryStoredFolderPath))
                {
                    Directory.CreateDirectory(BatchServiceBundleManagerHelper.DefaultHistoryStoredFolderPath);
                }
                //ex) 어플이 설치되어 있지 않다면 리스트에서 제거 하자.
                data.ValidateHistory();

                // The version string "2.0" is written with the history so the saved file records
                // which layout it uses.
                BatchInfomationData Bdata = new BatchInfomationData();
                Bdata.Version = "2.0";
                foreach (var runItem in data)
                {
                    BatchInfomationItem subItem = new BatchInfomationItem();
                    subItem.BundleInfo = runItem.Information;
                    foreach (BatchService service in runItem.ItemList)
                    {
                        subItem.ItemsInfo.Add(service.Information);
                    }
                    Bdata.Add(subItem);
                }
                // Written through the data overload, so the main history file is fully replaced.
                SaveInformation(Bdata);

            }
            catch (Exception e)
            {
                OBRARENLogger.Log(e.ToString());
            }
        }

        /// <summary>
        /// Builds the history record for a finished backup and moves the device IMEI from the
        /// services up to the bundle level. The record stores the bundle's Information and each
        /// service's Information, and their IMEI fields are cleared along the way.
        /// </summary>
        public static BatchInfomationItem GetBatchInfomationItemFromBatchServiceBundle(this BatchServiceBundle bundle)
        {
            if (bundle == null)
                return null;

            BatchInfomationItem newItem = new BatchInfomationItem();
            newItem.BundleInfo = bundle.Information;
			
			// BNRInformation, BnRIMEI and EIMEI are cleared first, so the record carries no
			// identity data unless the loop finds a device service.
			newItem.BundleInfo.BNRInformation = null;//for backup encrypt // backup encrypt
			
            newItem.BundleInfo.BnRIMEI = null;
            newItem.BundleInfo.EIMEI = null;

            bool isBnrPhoneInfoSaved = false;
            foreach(var item in bundle.ItemList)
            {
                // Only the first service whose BnRType equals "device" without regard to case
                // supplies the IMEI; later matches are ignored because of the flag. A service with
                // a null BnRType is skipped by the null check.
                if (!isBnrPhoneInfoSaved && item.Information.BNRInformation.BnRType != null && item.Information.BNRInformation.BnRType.ToLowerInvariant().Equals("device"))
                {
                    // This value is what SaveInformation(BatchInfomationItem) encrypts when the
                    // record is saved.
                    newItem.BundleInfo.BnRIMEI = item.Information.BNRInformation.BnRIMEI;                    
                    isBnrPhoneInfoSaved = true;
                }
                // Every service's IMEI fields are cleared, both on its Information and on its
                // BNRInformation, so the IMEI appears in the record only at the bundle level.
                item.Information.BnRIMEI = null;
                item.Information.EIMEI = null;
                item.Information.BNRInformation.BnRIMEI = null;
                item.Information.BNRInformation.EIMEI = null;
                newItem.ItemsInfo.Add(item.Information);
            }

            return newItem;
        }

        /// <summary>
        /// Builds the record for a restore, setting the bundle's item count to the number of
        /// services and preparing each part with MakeDataForRestoreItem. The bundle info gets true
        /// and each service gets false, and the services' Information objects are added in bundle
        /// order.
        /// </summary>
        public static BatchInfomationItem GetBatchInfomationRestoreItemFromBatchServiceBundle(this BatchServiceBundle bundle)
        {
            if (bundle == null)
                return null;

            BatchInfomationItem newItem = new BatchInfomationItem();
            newItem.BundleInfo = bundle.Information;
            // The count is taken from the live service list, for example 4 for a bundle holding 4
            // services, whatever count was stored before.
            newItem.BundleInfo.ItemsCount = bundle.ItemList.Count;

            newItem.BundleInfo.MakeDataForRestoreItem(true);
            foreach (var item in bundle.ItemList)
            {
                item.Information.MakeDataForRestoreItem(false);
                newItem.ItemsInfo.Add(item.Information);
            }

            return newItem;
        }

        /// <summary>
        /// Shortcut for rebuilding services from history: Basic mode, backup purpose, and no
        /// connection info or default folder, which only the note services use.
        /// </summary>
        public static BatchService GetBatchServiceFromType(BatchServiceType Type, IDeviceHost deviceHost)
        {
            return GetBatchServiceFromType(BatchServiceWorkMode.Basic, BundlePurpose.BackUp, Type, deviceHost, null, null);
        }

        /// <summary>
        /// Maps a BatchServiceType to a new service instance bound to the given device host and
        /// sets its work mode. Returns null for any type with no case below, and callers treat null
        /// as "skip this record".
        /// </summary>
        public static BatchService GetBatchServiceFromType(BatchServiceWorkMode mode, BundlePurpose makingType, BatchServiceType Type, IDeviceHost DeviceHost, IDeviceConnectionInfo internalDC, string snoteDefaultFolder)
        {
            BatchService service = null;
            switch (Type)
            {
                case BatchServiceType.Contacts:
                    {
                        service = new ContactsBatchService(DeviceHost);
                        break;
                    }
                case BatchServiceType.Calendar:
                    {
                        service = new CalendarBatchService(DeviceHost);
                        break;
                    }
                case BatchServiceType.Task:
                    {
                        service = new TaskIBatchService(DeviceHost);
                        break;
                    }
                case BatchServiceType.Message:
                    {
                        service = new MessageBatchService(DeviceHost);
                        break;
                    }
                case BatchServiceType.Memo:
                    {
                        service = new MemoBatchService(DeviceHost);
                        break;
                    }
                case BatchServiceType.SMemo:
                    {
                        service = new SMemoBatchService(DeviceHost);
                        break;
                    }
                // The note services are the only ones given the internal connection info and the
                // default folder; the others receive the device host alone.
                case BatchServiceType.SMemo2:
                    {
                        service = new SMemo2BatchService(DeviceHost, internalDC, snoteDefaultFolder);
                        break;
                    }
                case BatchServiceType.TMemo2:
                {
                    service = new TMemo2BatchService(DeviceHost, internalDC, snoteDefaultFolder);
                        break;
                    }
                case BatchServiceType.SNote:
                    {
                        service = new SNoteBatchService(DeviceHost, internalDC, snoteDefaultFolder);
                        break;
                    }
                case BatchServiceType.SNote3:
                    {
                        service = new SNote3BatchService(DeviceHost, internalDC, snoteDefaultFolder);                    
                        break;
                    }
                case BatchServiceType.Video:
                    {
                        service = new VideoBatchService(DeviceHost);
                        break;
                    }
                case BatchServiceType.Music:
                    {
                        service = new MusicBatchService(DeviceHost);
                        break;
                    }
                case BatchServiceType.Photo:
                    {
                        service = new PhotoBatchService(DeviceHost);
                        break;
                    }
                case BatchServiceType.SPlanner:
                    {
                        service = new SPlannerBatchService(DeviceHost);
                        break;
                    }
                case BatchServiceType.Application:
                    {
                        service = new ApplicationService(DeviceHost); 
                        break;
                    }
                case BatchServiceType.EBook:
                    {
                        service = new EBookService(DeviceHost);
                        break;
                    }
                case BatchServiceType.Others:
                    {
                        service = new OthersService(DeviceHost);
                        break;
                    }
                case BatchServiceType.VoiceMemo:
                    {
                        service = new VoiceMemoService(DeviceHost);
                        break;
                    }

                // These types share one generic service class, told apart by the type passed to
                // its constructor.
                case BatchServiceType.Calllog:
                    {
						service = new MtpUtilDataBatchService(DeviceHost, BatchServiceType.Calllog);
                        break;
                    }
                case BatchServiceType.Wallpaper:
                    {
						service = new MtpUtilDataBatchService(DeviceHost, BatchServiceType.Wallpaper);
                        break;
                    }
                case BatchServiceType.Alarm:
                    {
                        service = new MtpUtilDataBatchService(DeviceHost, BatchServiceType.Alarm);
                        break;
                    }
                case BatchServiceType.SHealth:
                    {
                        service = new MtpUtilDataBatchService(DeviceHost, BatchServiceType.SHealth);
                        break;
                    }
                case BatchServiceType.NMemo:
                    {
                        service = new MtpUtilDataBatchService(DeviceHost, BatchServiceType.NMemo);
                        break;
                    }
                case BatchServiceType.StoryAlbum:
                    {
                        service = new MtpUtilDataBatchService(DeviceHost, BatchServiceType.StoryAlbum);
                        break;
                    }
                case BatchServiceType.LocationServiceVzw:
                    {
                        service = new MtpUtilDataBatchService(DeviceHost, BatchServiceType.LocationServiceVzw);
                        break;
                    }
                case BatchServiceType.WIFI:
                    {
                        service = new MtpUtilDataBatchService(DeviceHost, BatchServiceType.WIFI);
                        break;
                    }
                case BatchServiceType.LockScreen:
                    {
                        service = new MtpUtilDataBatchService(DeviceHost, BatchServiceType.LockScreen);
                        break;
                    }
                case BatchServiceType.AsyncRingtone:
                    {
                        service = new MtpUtilDataBatchService(DeviceHost, BatchServiceType.AsyncRingtone);
                        break;
                    }
                case BatchServiceType.Radio:
                {
                    service = new MtpUtilDataBatchService(DeviceHost, BatchServiceType.Radio);
                    break;
                }
                case BatchServiceType.AsyncBookmark:
                {
                    service = new MtpUtilDataBatchService(DeviceHost, BatchServiceType.AsyncBookmark);
                    break;
                }
                case BatchServiceType.EMail:
                {
                    service = new EMailService(DeviceHost);
                    break;
                }
                case BatchServiceType.Configuration:
                {
                    service = new ConfigureService(DeviceHost);
                    break;
                }
                case BatchServiceType.BookMark:
                    {
                        service = new BookMarkService(DeviceHost);
                        break;
                    }
                case BatchServiceType.MiniDiary:
                    {
                        service = new MiniDiaryService(DeviceHost);
                        break;
                    }
                case BatchServiceType.Network:
                    {
                        service = new NetworkService(DeviceHost);
                        break;
                    }
                case BatchServiceType.Navigation:
                    {
                        service = new NavigationService(DeviceHost);
                        break;
                    }
                case BatchServiceType.PenMemo:
                    {
                        service = new PenMemoService(DeviceHost);
                        break;
                    }
                case BatchServiceType.BnRMessage:
                    {
                        service = new MessageService(DeviceHost);
                        break;
                    }
                case BatchServiceType.BnRCallLog:
                    {
                        service = new CallLogService(DeviceHost);
                        break;
                    }
                case BatchServiceType.BKServiceFinish:
                    {
                        service = new BKServiceFinishService(DeviceHost);
                        break;
                    }
            }

            if (service != null)
            {
                // Only backups use the requested mode; every other purpose gets Basic, whatever
                // mode was passed.
                if (makingType == BundlePurpose.BackUp)
                {
                    //2.6에서는 Basic/Essential/Custom으로 백업 사용
                    //3.0에서는 BnRSelect.xml에 있는 정보를 각각의 서비스 클래스에서 읽어서 판단하도록
                    service.Mode = mode;
                }
                else
                {
                    //2.6에서는 복원시에는 백업 당시 정보만 알고 있으면 되서 Basic으로
                    //3.0에서도 복원시에는 무조건 백업 당시 정보만 알고 있으면 되서 Basic으로
                    service.Mode = BatchServiceWorkMode.Basic;
                }
            }
            return service;
        }

        /// <summary>
        /// Builds the bundle that a backup or restore will run, from a stored history entry and the
        /// connected device. Returns null when the device chain or the entry is missing. Only
        /// records that are Ready and not marked Background become services, and the Message case
        /// may add a related BnRMessage service or replace the Message service with one.
        /// </summary>
        public static BatchServiceBundle GetSelectedBundle(BatchInfomationItem InfomationItem, BatchServiceWorkMode mode, BundlePurpose makingType, IDeviceHost deviceHost, IDeviceConnectionInfo internalDC, string snoteDefaultFolder)
        {
            // All three links are needed because the bundle's model, phone number, name and unique
            // ID are read from the device below.
            if (deviceHost == null || deviceHost.DeviceHelper == null || deviceHost.DeviceHelper.Device == null)
            {
                Kies.Common.Util.OBRARENLogger.Log("deviceHost == null || deviceHost.DeviceHelper == null || deviceHost.DeviceHelper.Device == null");
                return null;
            }

            if (InfomationItem == null)
            {
                Kies.Common.Util.OBRARENLogger.Log("InfomationItem == null");
                return null;
            }

            BatchServiceBundle resultData = new BatchServiceBundle(deviceHost.DeviceHelper.Device.ModelName, deviceHost.DeviceHelper.Device.PhoneNumber, mode)
            {
                UserInputName = deviceHost.DeviceHelper.DeviceName,
                PhoneNumber = deviceHost.DeviceHelper.Device.PhoneNumber,
                Purpose = makingType,
                _UniqueValue = deviceHost.DeviceHelper.Device.UID,
            };
            resultData.DeviceHost = deviceHost;

            // For any purpose other than backup, the stored bundle info is reused with its mode
            // forced to Basic; a backup keeps the fresh info made by the constructor.
            if (makingType != BundlePurpose.BackUp)
            {
                resultData.Information = InfomationItem.BundleInfo;
                resultData.Information.Mode = BatchServiceWorkMode.Basic;
            }
			

            foreach (BatchInformation item in InfomationItem.ItemsInfo)
            {
                // Records marked Background, such as BnRMessage records that CheckMessageInfoState
                // flagged beside a Message record, are skipped here and reached only through the
                // Message branch below.
                if (item.State == BatchServiceState.Ready && (item.ServiceProperty & BatchServiceProperty.Background) != BatchServiceProperty.Background)
                {
                    BatchService subItem = GetBatchServiceFromType(mode, makingType, item.Type, deviceHost, internalDC, snoteDefaultFolder);
                    if (subItem != null)
                    {
                        // For a backup the new service keeps its own fresh Information, while any
                        // other purpose takes over the stored record with its paths and counts.
                        if (makingType != BundlePurpose.BackUp)
                            subItem.Information = item;

                        if (subItem.Type == BatchServiceType.Message)
                        {
                            if (makingType == BundlePurpose.BackUp) // 백업
                            {
                                // During a backup, any BnRMessage record in the entry adds a
                                // background BnRMessage service linked to the Message service
                                // through RelatedService.
                                var findBNRMessageList = InfomationItem.ItemsInfo.FindAll(item1 => item1.Type == BatchServiceType.BnRMessage);
                                if (findBNRMessageList != null && findBNRMessageList.Count > 0)
                                {
                                    var subItChild = GetBatchServiceFromType(mode, makingType, BatchServiceType.BnRMessage, deviceHost, internalDC, snoteDefaultFolder);
                                    subItem.RelatedService = subItChild;
                                    subItChild.ServiceProperty = BatchServiceProperty.Background;
                                    resultData.Add(subItChild);
                                }
                            }
                            else if (makingType == BundlePurpose.Restore) // 복원
                            {
                                // During a restore, BnRMessage records marked CanNotTransfer are
                                // ignored; the first remaining one supplies the BnRMessage
                                // service's Information.
                                var findBNRMessageList1 = InfomationItem.ItemsInfo.FindAll(item1 => item1.Type == BatchServiceType.BnRMessage && item1.State != BatchServiceState.CanNotTransfer);
                                if (findBNRMessageList1 != null && findBNRMessageList1.Count > 0)
                                {
                                    var subItChild = GetBatchServiceFromType(mode, makingType, BatchServiceType.BnRMessage, deviceHost, internalDC, snoteDefaultFolder);
                                    subItChild.Information = findBNRMessageList1[0];
                                    resultData.Add(subItChild);
                                    OBRARENLogger.Log("BNRMessage복원");
                                    // The continue skips the Message service itself, so the
                                    // restore runs the BnRMessage service in its place.
                                    continue;
                                }
                                else
                                {
                                    var findImportExportMessage = InfomationItem.ItemsInfo.FindAll(item1 => item1.Type == BatchServiceType.Message);
                                    // Without a usable BnRMessage record, every Message record in
                                    // the entry is relabeled Message_Import for the rest of this
                                    // call; the relabel is undone after the loop.
                                    findImportExportMessage.ForEach(item1 => item1.Type = BatchServiceType.Message_Import);
                                    OBRARENLogger.Log("I/E Message복원");
                                }
                            }
                        }

                        // The Application service is marked as not cancelable, whatever the
                        // purpose.
                        if (subItem.Type == BatchServiceType.Application)
                        {
                            //bacground서비스 -> Restore Description창에 Application 서비스가 넘어가지 않고 있음.
                            subItem.ServiceProperty = BatchServiceProperty.NotSupportCancel;
                        }
                        
                        // During a restore, content services deriving from BKContentsBatchService
                        // are also marked as not cancelable.
                        if(makingType == BundlePurpose.Restore && subItem is BKContentsBatchService)
                        {
                            subItem.ServiceProperty = BatchServiceProperty.NotSupportCancel;
                        }

                        // Restore services go through AddForRestore and all other purposes through
                        // the plain Add.
                        if (makingType == BundlePurpose.Restore)
                        {
                            resultData.AddForRestore(subItem);  //백업 bundle 항목을 회색으로 표현해서 리스트에 보이기 위해서..                             
                        }
                        else
                        {
                            resultData.Add(subItem);
                        }
                    }
                }
            }

            // Orders the bundle's services by type so their order does not depend on the order of
            // the stored records.
            BatchServiceBundleManagerHelper.SortByType(resultData);

            var findImportExportMessage1 = InfomationItem.ItemsInfo.FindAll(item1 => item1.Type == BatchServiceType.Message_Import);
            // Returns the relabeled records to Message, so the caller's entry has its original
            // types again; only the types are restored.
            findImportExportMessage1.ForEach(item1 => item1.Type = BatchServiceType.Message);

            return resultData;

        }




        

        /// <summary>
        /// Returns the file's length in bytes, or 0 when the path is not an existing file or the
        /// lookup throws, so a directory path also gives 0.
        /// </summary>
        public static Int64 GetFileSize(string p)
        {
            try
            {
                if (File.Exists(p))
                {
                    FileInfo f = new FileInfo(p);
                    return f.Length;
                }
                return 0;
            }
            catch (Exception e)
            {
                OBRARENLogger.Log(e.ToString());
                return 0;
            }
            
        }

        /// <summary>
        /// Returns the total bytes of all files under the path, subfolders included, or 0 when the
        /// folder is missing or any error occurs. For example, files of 10 and 20 bytes plus a
        /// 5-byte file in a subfolder give 35, while one unreadable subfolder turns the whole
        /// result into 0.
        /// </summary>
        public static Int64 GetDirectorySize(string path)
        {
            try
            {
                if (!Directory.Exists(path))
                    return 0;

                DirectoryInfo d = new DirectoryInfo(path);
                Int64 size = d.GetFiles("*.*", SearchOption.AllDirectories).Sum(file => file.Length);
                return size;
            }
            catch (Exception e)
            {
                OBRARENLogger.Log(e.ToString());
                return 0;
            }
        }

        /// <summary>
        /// Counts files under the folder, subfolders included, and returns 0 for a missing folder;
        /// errors during the search are not caught here.
        /// </summary>
        public static int GetItemsCountOnDirectory(string directoryPath)
        {
            if (!Directory.Exists(directoryPath))
                return 0;
            
            string[] files = System.IO.Directory.GetFiles(directoryPath, "*.*", SearchOption.AllDirectories);
            return files.Length;
        }


        /// <summary>
        /// Within each history entry that holds both a Message record and a BnRMessage record,
        /// marks the BnRMessage records Background. GetSelectedBundle then skips them in its main
        /// loop and handles them through the Message service.
        /// </summary>
        public static void CheckMessageInfoState (this BatchInfomationData Data)
        {
            foreach (var dataItem in Data.ItemsList)
            {
                var BnRMsgList = dataItem.ItemsInfo.FindAll(item => item.Type == BatchServiceType.BnRMessage);
                var KiesMsgList = dataItem.ItemsInfo.FindAll(item => item.Type == BatchServiceType.Message);


                // Entries with only BnRMessage records are left unchanged, so those records remain
                // ordinary services.
                if (KiesMsgList != null && KiesMsgList.Count > 0 && BnRMsgList != null && BnRMsgList.Count > 0)
                {
                    BnRMsgList.ForEach(item => item.ServiceProperty = BatchServiceProperty.Background);
                }
            }
        }

        /*
        * 백업 History 체크 -> 일부만 백업된 경우 History에는 남겨줌.
        * (서비스마다 다른 경우가 있기 때문)
        */
        public static void ValidateHistory(this BatchInfomationData Data)
        { 
            // Entries are collected first and removed after the loop, because removing from
            // ItemsList while it is being enumerated would throw.
            List<BatchInfomationItem> removeList = new List<BatchInfomationItem>();
            foreach (var dataItem in Data.ItemsList)
            {
                //폴더업거나 파일이 없는 것으로 체크한다.
                dataItem.ItemsInfo.RemoveAll(item => !File.Exists(item.FilePath) && BatchServiceBundleManagerHelper.GetDirectorySize(item.FilePath) == 0);
                
                // An entry left with no records is removed as a whole; an entry with only some
                // services missing stays in the history.
                if (dataItem.ItemsInfo.Count == 0)
                {
                    removeList.Add(dataItem);
                }
            }

            // A null Data throws at the loop above; callers in this class pass data that is never
            // null.
            removeList.ForEach(rBuldle => Data.ItemsList.Remove(rBuldle));
        }

        /*
         * 백업 History 체크 -> 일부만 백업된 경우 History에는 남겨줌.
         * (서비스마다 다른 경우가 있기 때문)
         */
        public static void ValidateHistory(this BatchServiceBundleManager manager)
        {
            // Reset for every service, so one service's result never carries over to the next.
            Boolean fileExist = false;
            List<BatchService> removeChildItemList = new List<BatchService>();
            List<BatchServiceBundle> removeBundleList = new List<BatchServiceBundle>();
            foreach (BatchServiceBundle bundle in manager)
            {
                // A bundle whose folder is gone is removed whole, without checking its services.
                if (!Directory.Exists(bundle.FolderPath))
                {
                    removeBundleList.Add(bundle);
                }
                else
                {
                    // The same list is reused for each bundle, so it is cleared before that
                    // bundle's services are checked.
                    removeChildItemList.Clear();
                    foreach (BatchService item in bundle.ItemList)
                    {
                        fileExist = false;
                        if (item is MultimediaBatchService)
                        {
                            // Multimedia services store a folder, so a folder must exist at their
                            // path.
                            fileExist = Directory.Exists(item.FilePath);
                        }
						//HISTORY에서 설치된 앱을 읽는 문제 수정
						else if(item is SNoteBatchService || item is PimsBatchService || item is MtpUtilDataBatchService)
						{
							// These service kinds store a single file, so a file must exist at
							// their path.
							fileExist = File.Exists(item.FilePath);
						}
                        
                        // A service of any kind other than those checked keeps false and is
                        // removed, so history rebuilt from the manager keeps only those kinds.
                        if (!fileExist)
                        {
                            removeChildItemList.Add(item);
                        }
                    }

                    // Removal waits until the loop over ItemList has finished, since changing the
                    // list while enumerating it would throw.
                    removeChildItemList.ForEach(rItem =>
                    {
                        bundle.ItemList.Remove(rItem);
                    });

                    if (bundle.ItemList.Count == 0)
                    {
                        removeBundleList.Add(bundle);
                    }
                }
            }

            // Bundles are removed from the manager only after the outer loop ends, for the same
            // enumeration reason.
            removeBundleList.ForEach(rBuldle => manager.Remove(rBuldle));
        }

        /// <summary>
        /// Adds up the bytes on disk for an import: a null list gives 0, and only multimedia
        /// services or services in the Successed state are counted.
        /// </summary>
        static internal Int64 GetImportFileSize(List<BatchService> ItemList)
        { 
            if(ItemList == null)
                return 0;

            Int64 result = 0;
            ItemList.ForEach(delegate(BatchService service)
            {
                if ((service is MultimediaBatchService) || (service.State == BatchServiceState.Successed))
                {
                    // A path is measured as a folder first and, when that gives 0, as a single
                    // file. For example, a 300-byte media folder plus a successful service whose
                    // path is a 40-byte file gives 340.
                    Int64 size = GetDirectorySize(service.FilePath);
                    if (size > 0)
                    {
                        result += size;
                    }
                    else
                    {
                        result += GetFileSize(service.FilePath);
                    }
                }
            });
            return result;
        }
    }
}
