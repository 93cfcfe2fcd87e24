/*
 * Holds a calendar's items and categories together with the limits and field-support settings of
 * the calendar they belong to. It also keeps an optional change log and the calendar profile as
 * Base64 text. New items get the smallest free positive UniqueID, found by sorting the existing
 * IDs with an iterative quicksort. The query methods filter Items by day window and calendar type,
 * then sort the results by start and end time. The profile is read from an XML file, where dynamic
 * attributes may be filled in from an IDeviceProfile. It is later written back out to a numbered
 * temp file whose path is returned.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Xml;
using CalleVex.Common.Interfaces.DeviceManagement;
using CalleVex.Common.Util;
using CalleVex.Common.Interfaces.DeviceDataService;

namespace CalleVex.Common.Data
{
  /// <summary>
  /// Calendar item set plus its settings; the query methods append into caller-supplied collections
  /// rather than returning new ones.
  /// </summary>
  [Serializable]
  public class CalendarItems : IPimsDataModel, ICloneable
  {
    /// <summary>
    /// Base64 text of the profile file; an empty string means no profile, and GetProfileContent
    /// then returns "".
    /// </summary>
    private string _profileContent = "";

    /// <summary>
    /// Every collection and settings object is created here, so none of them is null on a freshly
    /// built instance; ChangeLog is the only reference member left null.
    /// </summary>
    public CalendarItems()
    {
      this.Items = new ObservableCollection<CalendarItem>();
      this.CategoryItems = new ObservableCollection<CategoryItem>();
      this.AddedCategoryItems = new List<CategoryItem>();
      this.CommonType = new List<string>();
      this.SupportDataFields = new List<SupportDataFieldWrapper>();
      this.SupportTodoType = new SupportTodoType();
      this.SupportDDayType = new SupportDDayType();
      this.AccountList = new SyncAccountInfos();
    }

    /// <summary>
    /// Returns the smallest positive ID not already used by an item, filling gaps first; an empty
    /// Items gives 1, and each call rescans and sorts all IDs.
    /// </summary>
    private int MakeUniqueID()
    {
      int index = 0;
      int[] uniqueIDArray = new int[this.Items.Count];

      foreach (CalendarItem item in this.Items)
      {
        uniqueIDArray[index++] = item.UniqueID;
      }

      // A one-element array needs no sorting, and the scan below still works on it; for example
      // {5} yields 1 straight away.
      if (uniqueIDArray.Length > 1)
      {
        Sort(ref uniqueIDArray);
      }


      // Walks the sorted IDs upward. For {1,2,4}, the candidate goes 1→2→3, then 4 > 3 stops the
      // scan and returns 3. Duplicates such as {1,1,2} only set the candidate back to a value that
      // is immediately overtaken, and zero or negative IDs are passed over.
      int toInsertUniqueID = 1;
      foreach (int uniqueID in uniqueIDArray)
      {
        if (uniqueID > toInsertUniqueID)
          break;
        else
          toInsertUniqueID = uniqueID + 1;
      }

      return toInsertUniqueID;
    }

    //QuickSort
    private void Sort(ref int[] uniqueIDArray)
    {
      // Explicit stacks replace recursion. The larger partition is pushed and the loop carries on
      // with the smaller one, so the stack depth grows about with log2 of the length and stays far
      // below 1000 entries.
      const int maximumRecursion = 1000;
      int left, right, pivot, t, pivotNewIndex;
      bool popStack;
      int[] stackLeft = new int[maximumRecursion];
      int[] stackRight = new int[maximumRecursion];

      int stackPosition = 0;

      left = 0;
      right = uniqueIDArray.Length - 1;
      while (true)
      {
        // The middle element is the pivot; swapping it to the left end lets the scan run over the
        // rest of the range.
        pivot = left + ((right - left + 1) / 2);
        Swap(ref uniqueIDArray[pivot], ref uniqueIDArray[left]); // move pivot to bottom
        t = uniqueIDArray[left];
        pivot = left;
        // pivot scans forward past values <= t; pivotNewIndex scans backward from right past
        // values >= t, stopping at left at the latest.
        pivotNewIndex = right + 1;
        // split the list
        while (true)
        {
          pivot++;
          if (pivot <= right && uniqueIDArray[pivot] <= t)
            continue;

          // Any elements strictly between the two stop points have passed both scans and so equal
          // t; they belong to neither partition, because the right partition begins at pivot.
          do
            pivotNewIndex--;
          while (pivotNewIndex > left && uniqueIDArray[pivotNewIndex] >= t);

          // Once the scans cross, every value left of pivotNewIndex is <= t and every value from
          // pivot onward is >= t.
          if (pivotNewIndex < pivot)
            break;

          Swap(ref uniqueIDArray[pivot], ref uniqueIDArray[pivotNewIndex]);
        }
        // Puts the pivot value into its final slot, between the two partitions.
        Swap(ref uniqueIDArray[left], ref uniqueIDArray[pivotNewIndex]);
        // now sort the two partitions
        if (pivotNewIndex - 1 - left >= right - pivot)
        {
          // A partition of one element or none is already sorted and is not pushed.
          if (left + 1 < pivotNewIndex)
          {
            // left partition first
            stackLeft[stackPosition] = left;
            // needs sorting
            stackRight[stackPosition] = pivotNewIndex - 1;
            // needs sorting
            ++stackPosition;
          }

          // right partition second; when both sides are sorted, pop from stack
          popStack = pivot >= right;
          // The right side still has more than one element, so the loop continues on it without
          // using the stack.
          if (!popStack)
            left = pivot;
        }
        else
        {
          if (pivot < right)
          {
            // right partition first
            stackLeft[stackPosition] = pivot;
            // needs sorting
            stackRight[stackPosition] = right;
            // needs sorting
            stackPosition++;
          }

          // left partition second; when both sides are sorted, pop from stack
          popStack = left + 1 >= pivotNewIndex;
          if (!popStack)
            right = pivotNewIndex - 1;
        }
        if (!popStack)
          continue;

        // Both sides of the current range are done; when the stack underflows below zero, the
        // whole array is sorted.
        stackPosition--;
        if (stackPosition < 0)
          break;
        left = stackLeft[stackPosition];
        right = stackRight[stackPosition];
      }
    }

    /// <summary>
    /// Exchanges two array slots in place through ref parameters.
    /// </summary>
    private void Swap(ref int first, ref int second)
    {
      int temp = first;
      first = second;
      second = temp;
    }

    /////////PUBLIC PROPERTIES/////////
    public ObservableCollection<CalendarItem> Items { get; set; }

    /// <summary>
    /// Categories the user can tick; ReCheckCategoriesWith and ResetStatusOfCategories set their
    /// IsChecked flags.
    /// </summary>
    public ObservableCollection<CategoryItem> CategoryItems { get; set; }

    public List<CategoryItem> AddedCategoryItems { get; set; }

    //device information
    public string ModelName { get; set; }

    public string Name { get; set; }

    public string SerialNumber { get; set; }



    public bool IsSynced { get; set; }

    /// <summary>
    /// True when no item has IsChecked equal to false. An empty Items also gives true, since 0
    /// checked equals 0 items.
    /// </summary>
    public bool IsAllChecked
    {
      get
      {
        int checkedCount = 0;
        foreach (CalendarItem calendarItem in this.Items)
        {
          if (calendarItem.IsChecked != false) { checkedCount++; }
        }
        return checkedCount == Items.Count;
      }
    }

    public string ProfileContent
    {
      get
      {
        return _profileContent;
      }
      set
      {
        _profileContent = value;
      }
    }

    /// <summary>
    /// Reads the XML profile at path and stores it as Base64. If the file has a Links element
    /// anywhere, the attributes of the first Calendar element are resolved first. A null path or a
    /// missing file leaves the current content as it is, and any exception clears it to "".
    /// </summary>
    public void SetProfileContent(IDeviceProfile deviceProfile, string path)
    {
      FileStream fs = null;
      try
      {
        if (path == null)
        {
          return;
        }
        if (!File.Exists(path))
        {
          return;
        }
        fs = File.OpenRead(path);
        byte[] raw = new byte[fs.Length];
        fs.Read(raw, 0, (int)fs.Length);
        bool isDynamic = false;
        MemoryStream memory = new MemoryStream(raw);
        XmlTextReader xmlReader = new XmlTextReader(memory);
        // No resolver is set, so the reader does not fetch external resources that the XML refers
        // to.
        xmlReader.XmlResolver = null;
        XmlDocument xmlInput = new XmlDocument();
        xmlInput.Load(xmlReader);
        // The presence of any Links element is the only test for a dynamic profile.
        XmlNodeList xmlList = xmlInput.GetElementsByTagName("Links");
        if (xmlList.Count > 0)
          isDynamic = true;

        if (isDynamic)
        {
          // Only the first Calendar element is rewritten, with paths built from the "Calendar/"
          // prefix. Without a Calendar element, the recursive call throws and the catch leaves the
          // content empty.
          xmlList = xmlInput.GetElementsByTagName("Calendar");
          ReplaceAllDynamicRequestWithStaticValue(xmlList[0], deviceProfile, "Calendar/");
        }

        // The saved document, including any replaced attribute values and removed Links nodes, is
        // what gets encoded.
        MemoryStream memorys = new MemoryStream();
        xmlInput.Save(memorys);
        _profileContent = Convert.ToBase64String(memorys.ToArray());
        memorys.Close();
      }
      catch (Exception ex)
      {
        ex.ToString();
        // Goes through the property setter, so a failed load always leaves an empty string rather
        // than the old content.
        ProfileContent = "";
      }
      finally
      {
        if (fs != null)
          fs.Close();
      }
    }

    /// <summary>
    /// Stores the raw bytes of the file at value as Base64, with no XML parsing; a null or missing
    /// path leaves the content unchanged.
    /// </summary>
    public void SetProfileContent(String value)
    {
      FileStream fs = null;
      try
      {
        if (value == null)
        {
          return;
        }
        if (!File.Exists(value))
        {
          return;
        }
        fs = File.OpenRead(value);
        byte[] raw = new byte[fs.Length];
        fs.Read(raw, 0, (int)fs.Length);

        _profileContent = Convert.ToBase64String(raw);
      }
      catch (Exception ex)
      {
        ex.ToString();
        ProfileContent = "";
      }
      finally
      {
        if (fs != null)
          fs.Close();
      }
    }

    /// <summary>
    /// Decodes the stored profile into a fresh temp file and returns its path, or "" when no
    /// content is stored.
    /// </summary>
    public string GetProfileContent()
    {
      String tempFilePath;
      if (_profileContent != null && _profileContent.Length > 0)
      {
        FileStream fs = null;
        // The working folder sits under the user's Templates folder; its whole contents are
        // deleted each time so that old temp files do not pile up.
        String addedPath = Environment.GetFolderPath(Environment.SpecialFolder.Templates) + PimsEnvironment._addedPath; 
        if (Directory.Exists(addedPath))
        {
          try
          {
            // A failed delete is only logged. The folder and its old files then remain, and the
            // loop below moves past the names already taken.
            Directory.Delete(addedPath, true);
          }
          catch (Exception e)
          {
            Log("GetProfileContent / no authority about deletion folder " + e.ToString());
          }
        }
        Directory.CreateDirectory(addedPath);
        string tempFileName = addedPath + "\\" + "tempProfile";
        tempFilePath = "";
        int index = 0;
        // Picks the first free name among tempProfile0, tempProfile1 and so on.
        while (true)
        {
          tempFilePath = tempFileName + index;
          if (!File.Exists(tempFilePath))
          {
            break;
          }
          index++;
        }

        byte[] raw = Convert.FromBase64String(_profileContent);

        try
        {
          //small file, async is meanless
          fs = File.Open(tempFilePath, FileMode.OpenOrCreate, FileAccess.Write);
          fs.Write(raw, 0, raw.Length);
        }
        catch (Exception ex)
        {
          ex.ToString();
          addedPath = "";
        }
        finally
        {
          if (fs != null)
            fs.Close();
        }
        // The path is returned even when the write failed, so the file there may be missing or
        // incomplete.
        return tempFilePath;
      }
      return "";
    }

    /// <summary>
    /// Walks the subtree depth-first and builds slash paths such as "Calendar/Event/Title". For
    /// attributes marked dynamic, it replaces the value with data from deviceProfile for that path.
    /// </summary>
    private static void ReplaceAllDynamicRequestWithStaticValue(XmlNode root, IDeviceProfile deviceProfile, String profilePath)
    {
      String currentPath = string.Empty;
      XmlNodeList childeNodes = root.ChildNodes;
      XmlNode linkNode = null;
      foreach (XmlNode node in childeNodes)
      {
        // Links children are noted now and removed after the loop, because removing one inside the
        // loop would change the live ChildNodes list being enumerated.
        if (node.Name.ToLower() == "links")
        {
          linkNode = node;
          continue;
        }
        else if (node.Name.ToLower() == "enums")
        {
          // Enums subtrees are left untouched and are not walked.
          continue;
        }
        else
        {
          currentPath = profilePath + node.Name;
          // Child nodes are resolved before this node's own attributes.
          if (node.HasChildNodes)
          {
            ReplaceAllDynamicRequestWithStaticValue(node, deviceProfile, currentPath + "/");
          }

          if (node.Attributes != null && node.Attributes.Count > 0)
          {
            bool getInfoSuccess = false;
            for (int attrIndex = 0; attrIndex < node.Attributes.Count; attrIndex++)
            {
              XmlAttribute attr = node.Attributes[attrIndex];
              // An attribute counts as dynamic when its value is exactly "DynamicRequest" or
              // contains "@". Each such attribute triggers its own GetFieldInfo lookup.
              if (attr.Value == "DynamicRequest" || attr.Value.Contains("@"))
              {
                DataFieldInfo fieldInfo = deviceProfile.GetFieldInfo(currentPath);
                switch (attr.Name.ToLower())
                {
                  case "count":
                    attr.Value = fieldInfo.count.ToString();
                    break;
                  case "value":
                    attr.Value = fieldInfo.value;
                    getInfoSuccess = true;
                    break;
                  case "maxlength":
                    attr.Value = fieldInfo.maxLength.ToString();
                    break;
                  case "type":
                    attr.Value = fieldInfo.dataType;
                    break;
                  // These names keep their dynamic value unchanged, and so do names not listed
                  // here.
                  case "name":
                  case "datalength":
                  case "charset":
                    break;
                }
              }
            }

            // Once a value attribute has been filled, every attribute outside the seven known
            // names is stripped from the node.
            if (getInfoSuccess)
            {
              for (int attrIndex = 0; attrIndex < node.Attributes.Count; attrIndex++)
              {
                XmlAttribute attr = node.Attributes[attrIndex];
                switch (attr.Name.ToLower())
                {
                  case "count":
                  case "value":
                  case "maxlength":
                  case "type":
                  case "name":
                  case "datalength":
                  case "charset":
                    break;
                  default:
                    node.Attributes.Remove(attr);
                    // Removing shifts the later attributes down by one, so the index steps back to
                    // avoid skipping the next one.
                    attrIndex--;
                    break;
                }
              }
            }
          }
        }
      }

      // If several links children exist, the variable holds only the last one met.
      if (linkNode != null)
      {
        root.RemoveChild(linkNode);
      }
    }

    /// <summary>
    /// Every message from this class goes to the logger at error level.
    /// </summary>
    private void Log(string msg)
    {
      OBRARENLogger.Log(msg, LOG_LEVEL.ERROR);
    }

    public List<string> CommonType { get; set; }

    public SupportTodoType SupportTodoType { get; set; }

    public SupportDDayType SupportDDayType { get; set; }

    public SyncAccountInfos AccountList { get; set; }

    public List<SupportDataFieldWrapper> SupportDataFields { get; set; }

    public Int32 CodePage { get; set; }

    public Int32 EventDiscMaxBytes { get; set; }

    public Int32 TodoDiscMaxBytes { get; set; }

    public Int32 DDayDiscMaxBytes { get; set; }

    public Int32 EventTitlMaxBytes { get; set; }

    public Int32 EventLocationMaxBytes { get; set; }

    public Int32 EventMaxCount { get; set; }

    public Int32 TaskMaxCount { get; set; }

    public Int32 DDayMaxCount { get; set; }

    public Boolean IsEventAllMaxCount { get; set; }

    public Boolean IsSupportLunar { get; set; }

    public Boolean IsSupportDynamicEndDate { get; set; }

    public Boolean IsSupportEvent { get; set; }

    public Boolean IsSupportTask { get; set; }

    public Boolean IsSupportDDay { get; set; }

    public Boolean IsSuperSet { get; set; }

    public Boolean IsSupportMultiAccount { get; set; }

    public String RepeatType { get; set; }

    public String RepeatSupportFieldType { get; set; }

    public String Platform { get; set; }

    #region change log
    /// <summary>
    /// Items added, deleted and updated since the last sync, plus a password-change flag; XmlIgnore
    /// keeps these fields out of XML serialization.
    /// </summary>
    public class ChangeLogClass
    {
      [System.Xml.Serialization.XmlIgnore]
      public List<CalendarItem> Added = new List<CalendarItem>();
      [System.Xml.Serialization.XmlIgnore]
      public List<CalendarItem> Deleted = new List<CalendarItem>();
      [System.Xml.Serialization.XmlIgnore]
      public List<CalendarItem> Updated = new List<CalendarItem>();
      [System.Xml.Serialization.XmlIgnore]
      public bool IsChangedPassword = false;
    }

    /// <summary>
    /// Stays null until a caller sets it; IsChangedLog and Clone both handle the null case.
    /// </summary>
    public CalendarItems.ChangeLogClass ChangeLog;

    /// <summary>
    /// True only when a change log exists and holds at least one entry or a password change.
    /// </summary>
    public bool IsChangedLog()
    {
      if (ChangeLog != null &&
        (ChangeLog.Added.Count > 0 ||
          ChangeLog.Deleted.Count > 0 ||
          ChangeLog.Updated.Count > 0 ||
          ChangeLog.IsChangedPassword == true)) return true;
      return false;
    }

    #endregion


    /// <summary>
    /// UniqueID 0 means unassigned. The new ID is computed before the add, so the item never counts
    /// itself while the free ID is found.
    /// </summary>
    public void AddItem(CalendarItem item)
    {
      if (item.UniqueID == 0)
      {
        item.UniqueID = MakeUniqueID();
      }
      this.Items.Add(item);
    }

    /// <summary>
    /// Same ID rule as AddItem, but inserts at nIndex; an index outside 0..Count makes the
    /// collection throw.
    /// </summary>
    public void MyInsertItem(int nIndex, CalendarItem item)
    {
      if (item.UniqueID == 0)
      {
        item.UniqueID = MakeUniqueID();
      }
      this.Items.Insert(nIndex, item);
    }

    /// <summary>
    /// Walks backward so that RemoveAt does not shift items that have not been checked yet.
    /// </summary>
    public void ClearByType(CalendarEnumType type)
    {
      for (int i = this.Items.Count - 1; i >= 0; --i)
      {
        if (this.Items[i].CalendarType == type)
        {
          Items.RemoveAt(i);
        }
      }
    }

    /// <summary>
    /// Get Items in dates
    /// </summary>
    public void GetItemsInDates(List<DateTime> dates, List<CalendarItem> selecteditems)
    {
      // An item matches when its start falls on one of the given days. Repeating a day in dates
      // adds the same item again.
      foreach (DateTime date in dates)
      {
        foreach (CalendarItem item in this.Items)
        {
          DateTime a = item.StartTime;
          a.ToShortDateString();
          // The short date strings follow the current culture; two values match when they fall on
          // the same calendar day.
          if ((item.StartTime.ToShortDateString()) == (date.ToShortDateString()))
          {
            selecteditems.Add(item);
          }
        }
      }
      // The sort covers the whole list, including entries the caller put there before the call.
      if (selecteditems != null && selecteditems.Count > 0)
      {
        selecteditems.Sort(new Comparison<CalendarItem>(SortByDate));
      }
    }

    /// <summary>
    /// Get Items in Date
    /// </summary>
    public void GetItemsInDate(DateTime date, CalendarEnumType type, List<CalendarItem> selecteditems)
    {
      // The window runs from 00:00:00 to 23:59:59 with no fraction. An item starting at 23:59:59.5
      // lies after dateend and only matches through the EndTime test.
      DateTime datestart = new DateTime(date.Year, date.Month, date.Day, 0, 0, 0);
      DateTime dateend = new DateTime(date.Year, date.Month, date.Day, 23, 59, 59);
      foreach (CalendarItem item in this.Items)
      {
        // NONE takes items of every type; the three branches repeat the same overlap test.
        if (type == CalendarEnumType.CALENDARTYPE_NONE)
        {
          // For an item starting inside or after the window: it is included if it starts by
          // dateend, or if its EndTime is not after dateend.
          if (DateTime.Compare(datestart, item.StartTime) <= 0)
          {
            if (DateTime.Compare(dateend, item.StartTime) >= 0 || DateTime.Compare(dateend, item.EndTime) >= 0)
            {
              selecteditems.Add(item);
            }
          }
          else
          {
            // For an item starting before the window: it is included if it is still running at
            // datestart. For example, 22:00 the day before until 01:00 matches.
            if (DateTime.Compare(datestart, item.EndTime) <= 0)
            {
              selecteditems.Add(item);
            }
          }
        }
        else if ((type == CalendarEnumType.CALENDARTYPE_ANNIVERSARY) && (item.Type == "1"))
        {
          // Type "1" items match only when ANNIVERSARY is asked for. With ANNIVERSARY, an item
          // whose CalendarType is ANNIVERSARY but whose Type is not "1" still passes the next
          // branch.
          if (DateTime.Compare(datestart, item.StartTime) <= 0)
          {
            if (DateTime.Compare(dateend, item.StartTime) >= 0 || DateTime.Compare(dateend, item.EndTime) >= 0)
            {
              selecteditems.Add(item);
            }
          }
          else
          {
            if (DateTime.Compare(datestart, item.EndTime) <= 0)
            {
              selecteditems.Add(item);
            }
          }
        }
        else if ((item.CalendarType == type) && (item.Type != "1"))
        {
          // Any other requested type needs a matching CalendarType and a Type other than "1".
          if (DateTime.Compare(datestart, item.StartTime) <= 0)
          {
            if (DateTime.Compare(dateend, item.StartTime) >= 0 || DateTime.Compare(dateend, item.EndTime) >= 0)
            {
              selecteditems.Add(item);
            }
          }
          else
          {
            if (DateTime.Compare(datestart, item.EndTime) <= 0)
            {
              selecteditems.Add(item);
            }
          }
        }
      }
      // Results are ordered by StartTime, with EndTime breaking ties.
      if (selecteditems != null && selecteditems.Count > 0)
      {
        selecteditems.Sort(new Comparison<CalendarItem>(SortByDate));
      }
    }
    /// <summary>
    /// Get Items from Date to Date
    /// </summary>
    public void GetItemsBetweenDate(DateTime StartDate, DateTime EndDate, CalendarEnumType type, List<CalendarItem> selecteditems)
    {
      // Same filtering as GetItemsInDate, but the window stretches from the start of StartDate's
      // day to 23:59:59 on EndDate's day.
      DateTime datestart = new DateTime(StartDate.Year, StartDate.Month, StartDate.Day, 0, 0, 0);
      DateTime dateend = new DateTime(EndDate.Year, EndDate.Month, EndDate.Day, 23, 59, 59);
      foreach (CalendarItem item in this.Items)
      {
        if (type == CalendarEnumType.CALENDARTYPE_NONE)
        {
          if (DateTime.Compare(datestart, item.StartTime) <= 0)
          {
            if (DateTime.Compare(dateend, item.StartTime) >= 0 || DateTime.Compare(dateend, item.EndTime) >= 0)
            {
              selecteditems.Add(item);
            }
          }
          else
          {
            if (DateTime.Compare(datestart, item.EndTime) <= 0)
            {
              selecteditems.Add(item);
            }
          }
        }
        else if ((type == CalendarEnumType.CALENDARTYPE_ANNIVERSARY) && (item.Type == "1"))
        {
          if (DateTime.Compare(datestart, item.StartTime) <= 0)
          {
            if (DateTime.Compare(dateend, item.StartTime) >= 0 || DateTime.Compare(dateend, item.EndTime) >= 0)
            {
              selecteditems.Add(item);
            }
          }
          else
          {
            if (DateTime.Compare(datestart, item.EndTime) <= 0)
            {
              selecteditems.Add(item);
            }
          }
        }
        else if ((item.CalendarType == type) && (item.Type != "1"))
        {
          if (DateTime.Compare(datestart, item.StartTime) <= 0)
          {
            if (DateTime.Compare(dateend, item.StartTime) >= 0 || DateTime.Compare(dateend, item.EndTime) >= 0)
            {
              selecteditems.Add(item);
            }
          }
          else
          {
            if (DateTime.Compare(datestart, item.EndTime) <= 0)
            {
              selecteditems.Add(item);
            }
          }
        }
      }
      if (selecteditems != null && selecteditems.Count > 0)
      {
        selecteditems.Sort(new Comparison<CalendarItem>(SortByDate));
      }
    }

    /// <summary>
    /// Same selection as the List overload but without sorting, so matches keep their order in
    /// Items.
    /// </summary>
    public void GetItemsBetweenDate(DateTime StartDate, DateTime EndDate, CalendarEnumType type, ObservableCollection<CalendarItem> selecteditems)
    {
      DateTime datestart = new DateTime(StartDate.Year, StartDate.Month, StartDate.Day, 0, 0, 0);
      DateTime dateend = new DateTime(EndDate.Year, EndDate.Month, EndDate.Day, 23, 59, 59);
      foreach (CalendarItem item in this.Items)
      {
        if (type == CalendarEnumType.CALENDARTYPE_NONE)
        {
          if (DateTime.Compare(datestart, item.StartTime) <= 0)
          {
            if (DateTime.Compare(dateend, item.StartTime) >= 0 || DateTime.Compare(dateend, item.EndTime) >= 0)
            {
              selecteditems.Add(item);
            }
          }
          else
          {
            if (DateTime.Compare(datestart, item.EndTime) <= 0)
            {
              selecteditems.Add(item);
            }
          }
        }
        else if ((type == CalendarEnumType.CALENDARTYPE_ANNIVERSARY) && (item.Type == "1"))
        {
          if (DateTime.Compare(datestart, item.StartTime) <= 0)
          {
            if (DateTime.Compare(dateend, item.StartTime) >= 0 || DateTime.Compare(dateend, item.EndTime) >= 0)
            {
              selecteditems.Add(item);
            }
          }
          else
          {
            if (DateTime.Compare(datestart, item.EndTime) <= 0)
            {
              selecteditems.Add(item);
            }
          }
        }
        else if ((item.CalendarType == type) && (item.Type != "1"))
        {
          if (DateTime.Compare(datestart, item.StartTime) <= 0)
          {
            if (DateTime.Compare(dateend, item.StartTime) >= 0 || DateTime.Compare(dateend, item.EndTime) >= 0)
            {
              selecteditems.Add(item);
            }
          }
          else
          {
            if (DateTime.Compare(datestart, item.EndTime) <= 0)
            {
              selecteditems.Add(item);
            }
          }
        }
      }
    }

    /// <summary>
    /// Adds a clone of the first item with this ID, so changes to the result do not touch the
    /// stored item; nothing is added when no item matches.
    /// </summary>
    public void GetItemByUniqueID(int uniqueID, List<CalendarItem> selecteditems)
    {
      foreach (CalendarItem item in this.Items)
      {
        if (item.UniqueID == uniqueID)
        {
          selecteditems.Add((CalendarItem)item.Clone());
          break;
        }
      }
    }

    /// <summary>
    /// Comparison used by List.Sort: earlier StartTime first, then earlier EndTime; a null on
    /// either side counts as equal.
    /// </summary>
    private int SortByDate(CalendarItem item1, CalendarItem item2)
    {
      if (item1 == null || item2 == null)
        return 0;
      int result;

      DateTime A = item1.StartTime;
      result = A.CompareTo(item2.StartTime);

      if (result == 0) result = item1.EndTime.CompareTo(item2.EndTime);
      return result;
    }

    /// <summary>
    /// Type "1" items count only as anniversaries, and SCHEDULE excludes them. For other types, items
    /// of that type are counted. NONE counts every item, since the anniversary branch is checked
    /// first.
    /// </summary>
    public int GetTypeCount(CalendarEnumType type)
    {
      int count = 0;
      foreach (CalendarItem item in this.Items)
      {
        if ((type == CalendarEnumType.CALENDARTYPE_ANNIVERSARY) && (item.Type == "1"))
        {
          count++;
        }
        else if (type == CalendarEnumType.CALENDARTYPE_SCHEDULE)
        {
          if ((item.CalendarType == type) && (item.Type != "1"))
          {
            count++;
          }
        }
        else if (item.CalendarType == type)
        {
          count++;
        }
        else if (type == CalendarEnumType.CALENDARTYPE_NONE)
        {
          count++;
        }
      }
      return count;
    }

    public int GetTypeCount(CalendarEnumType calendarType, string type)
    {
      int count = 0;
      foreach (CalendarItem item in this.Items)
      {
        if ((calendarType == CalendarEnumType.CALENDARTYPE_DDAY) || (calendarType == CalendarEnumType.CALENDARTYPE_TODO))
        {
          if (item.CalendarType == calendarType)
          {
            count++;
          }
        }
        else if ((item.CalendarType == calendarType) && (item.Type == type))
        {
          count++;
        }
      }
      return count;
    }

    /// <summary>
    /// Counts every SCHEDULE item, including Type "1" items, which GetTypeCount(SCHEDULE) leaves
    /// out.
    /// </summary>
    public int GetEventCount()
    {
      int count = 0;
      foreach (CalendarItem item in this.Items)
      {
        if (item.CalendarType == CalendarEnumType.CALENDARTYPE_SCHEDULE)
        {
          count++;
        }
      }
      return count;
    }

    /// <summary>
    /// Puts every item back to its saved state: unchecked, not dummy, not updated and not a clone.
    /// </summary>
    public void ClearFlags()
    {
      foreach (CalendarItem item in this.Items)
      {
        item.IsChecked = false;
        item.IsDummy = false;
        item.IsSaved = true;
        item.IsUpdate = false;
        item.IsClone = false;

      }
    }

    public void ClearAllChecked()
    {
      foreach (CalendarItem item in this.Items)
      {
        item.IsChecked = false;
      }
    }

    /// <summary>
    /// Ticks exactly the categories whose Name compares equal to one of the given names; a null
    /// array leaves every category unticked.
    /// </summary>
    public void ReCheckCategoriesWith(String[] categoriesInItem)
    {
      foreach (CategoryItem categoryItem in this.CategoryItems)
      {
        categoryItem.IsChecked = false;
        if (categoriesInItem != null)
        {
          foreach (String categoryItemName in categoriesInItem)
          {
            // String.CompareTo uses a culture-sensitive comparison, and 0 means equal.
            if (0 == categoryItem.Name.CompareTo(categoryItemName))
            {
              categoryItem.IsChecked = true;
              break;
            }
          }
        }
      }
    }

    public void ResetStatusOfCategories()
    {
      foreach (CategoryItem categoryItem in this.CategoryItems)
      {
        categoryItem.IsChecked = false;
      }
    }

    /// <summary>
    /// Returns a new container that shares item references with this one; only Items is filled, and
    /// every setting keeps its default.
    /// </summary>
    public CalendarItems GetItemsSameAccount(String account)
    {
      CalendarItems returnItems = new CalendarItems();
      foreach (CalendarItem item in this.Items)
      {
        // Items without an account name never match. A null account also matches nothing, because
        // a string compares as greater than null.
        if (item.SyncAccountName != null)
        {
          if (0 == item.SyncAccountName.CompareTo(account))
          {
            returnItems.Items.Add(item);
          }
        }
      }

      return returnItems;
    }

    /// <summary>
    /// Clears IsChecked on every item, with the same effect as ClearAllChecked.
    /// </summary>
    public void UnSelectAll()
    {
      for (int i = 0; i < this.Items.Count; i++)
      {
        this.Items[i].IsChecked = false;
      }
    }

    /// <summary>
    /// Shallow copy. Items, CategoryItems and the change-log lists are new collections that hold
    /// the same item objects.
    /// </summary>
    public object Clone()
    {

      CalendarItems cloneProfile = new CalendarItems();

      foreach (CalendarItem calendarItem in this.Items)
        cloneProfile.Items.Add(calendarItem);

      foreach (CategoryItem categoryItem in this.CategoryItems)
        cloneProfile.CategoryItems.Add(categoryItem);

      cloneProfile.ModelName = this.ModelName;
      cloneProfile.Name = this.Name;
      cloneProfile.SerialNumber = this.SerialNumber;
      cloneProfile.IsSynced = this.IsSynced;
      // These settings objects are shared by reference, so changing their contents through the
      // clone also changes this instance.
      cloneProfile.CommonType = this.CommonType;
      cloneProfile.SupportTodoType = this.SupportTodoType;
      cloneProfile.SupportDDayType = this.SupportDDayType;
      cloneProfile.AccountList = this.AccountList;
      cloneProfile.SupportDataFields = this.SupportDataFields;
      cloneProfile.CodePage = this.CodePage;
      cloneProfile.EventDiscMaxBytes = this.EventDiscMaxBytes;
      cloneProfile.TodoDiscMaxBytes = this.TodoDiscMaxBytes;
      cloneProfile.DDayDiscMaxBytes = this.DDayDiscMaxBytes;
      cloneProfile.EventTitlMaxBytes = this.EventTitlMaxBytes;
      cloneProfile.EventLocationMaxBytes = this.EventLocationMaxBytes;
      cloneProfile.EventMaxCount = this.EventMaxCount;
      cloneProfile.TaskMaxCount = this.TaskMaxCount;
      cloneProfile.DDayMaxCount = this.DDayMaxCount;
      cloneProfile.IsEventAllMaxCount = this.IsEventAllMaxCount;
      cloneProfile.IsSupportLunar = this.IsSupportLunar;
      cloneProfile.IsSupportDynamicEndDate = this.IsSupportDynamicEndDate;
      cloneProfile.IsSupportEvent = this.IsSupportEvent;
      cloneProfile.IsSupportTask = this.IsSupportTask;
      cloneProfile.IsSupportDDay = this.IsSupportDDay;
      cloneProfile.IsSuperSet = this.IsSuperSet;
      cloneProfile.IsSupportMultiAccount = this.IsSupportMultiAccount;
      cloneProfile.RepeatType = this.RepeatType;
      cloneProfile.RepeatSupportFieldType = this.RepeatSupportFieldType;
      cloneProfile.Platform = this.Platform;
      cloneProfile.ProfileContent = this.ProfileContent;

      // The clone starts with an empty AddedCategoryItems and with IsChangedPassword false,
      // because neither is copied.
      if (this.ChangeLog != null)
      {
        cloneProfile.ChangeLog = new ChangeLogClass();
        foreach (CalendarItem calendarItem in this.ChangeLog.Added)
          cloneProfile.ChangeLog.Added.Add(calendarItem);
        foreach (CalendarItem calendarItem in this.ChangeLog.Deleted)
          cloneProfile.ChangeLog.Deleted.Add(calendarItem);
        foreach (CalendarItem calendarItem in this.ChangeLog.Updated)
          cloneProfile.ChangeLog.Updated.Add(calendarItem);
      }
      else
      {
        // Assigns null here, since ChangeLog is null on this branch.
        cloneProfile.ChangeLog = this.ChangeLog;
      }

      return cloneProfile;
    }
  }

  /// <summary>
  /// Pairs a type string with its ScheduleEnumType value and the field-support description for that
  /// type.
  /// </summary>
  [Serializable]
  public class SupportDataFieldWrapper
  {
    public String TypeString { get; set; }

    public ScheduleEnumType TypeValue { get; set; }

    public SupportType SupportDataField { get; set; }

    public SupportDataFieldWrapper(string typeString,
                                   ScheduleEnumType typeValue,
                                   SupportType supportDataField)
    {
      this.TypeString = typeString;
      this.TypeValue = typeValue;
      this.SupportDataField = supportDataField;
    }

    /// <summary>
    /// Parameterless constructor so that serializers can create an instance and then set its
    /// properties.
    /// </summary>
    public SupportDataFieldWrapper()
    {

    }

  }


  /// <summary>
  /// One alarm option with a name, display name, value and type string; IsBooleanType is a flag
  /// stored alongside them.
  /// </summary>
  [Serializable]
  public class AlarmInfoData
  {
    public Boolean IsBooleanType { get; set; }

    public String Name { get; set; }

    public String DisplayName { get; set; }

    public String Value { get; set; }

    public String Type { get; set; }
  }



  /// <summary>
  /// One selectable option with a name, display name, value and type string, as held in
  /// SensitivityArray and StatusArray.
  /// </summary>
  [Serializable]
  public class DetailInfoData
  {
    public String Name { get; set; }

    public String DisplayName { get; set; }

    public String Value { get; set; }

    public String Type { get; set; }
  }



  /// <summary>
  /// Field-support flags, byte limits and option lists for one kind of calendar entry.
  /// </summary>
  [Serializable]
  public class SupportType
  {
    /// <summary>
    /// A support type with nothing supported, the calendar's start value before the device's is known.
    /// </summary>
    public static SupportType FENLEVEL
    {
      // A new instance is built on every read, so callers can change the result without affecting
      // anyone else's copy.
      get { return new SupportType(); }
    }

    /// <summary>
    /// Only the lists and repeatInfoDictionary are created here, so none of them is null after
    /// construction.
    /// </summary>
    public SupportType()
    {
      this.AlarmTypesArray = new List<String>();
      this.AlarmTimeTypesAray = new List<String>();
      this.RecurrenceTypesArray = new List<String>();
      this.repeatInfoDictionary = new CustomSupportType();
      this.AlarmInfoDatas = new List<AlarmInfoData>();
      this.SensitivityArray = new List<DetailInfoData>();
      this.StatusArray = new List<DetailInfoData>();
    }

    /// <summary>
    /// None of the Boolean flags is set by the constructor, so each starts false until assigned.
    /// </summary>
    public Boolean Category { get; set; }

    public Boolean Subject { get; set; }

    public Boolean Location { get; set; }

    public Boolean Content { get; set; }

    public Boolean StartDate { get; set; }

    public Boolean EndDate { get; set; }

    public Boolean StartTime { get; set; }

    public Boolean EndTime { get; set; }

    public Boolean Recurrence { get; set; }

    public Boolean RecurrenceUntilDateLunar { get; set; }

    public Boolean Alarm { get; set; }

    public Boolean AllDay { get; set; }

    public Boolean Sensitivity { get; set; }

    public Boolean Status { get; set; }

    public Boolean Holiday { get; set; }

    public Boolean Attendees { get; set; }

    public Boolean Priority { get; set; }

    public List<DetailInfoData> SensitivityArray { get; set; }

    public List<DetailInfoData> StatusArray { get; set; }

    /// <summary>
    /// The byte limits and MaxCount start at 0 until they are assigned.
    /// </summary>
    public Int32 SubjectMaxBytes { get; set; }

    public Int32 LocationMaxBytes { get; set; }

    public Int32 ContentMaxBytes { get; set; }

    public Int32 CategoryMaxBytes { get; set; }

    public Int32 AttendeesMaxBytes { get; set; }

    public Int32 MaxCount { get; set; }

    public EnumProfileAlarmSupportDate ProfileAlarmSupportDate { get; set; }

    public EnumProfileAlarmTimeType ProfileAlarmTimeType { get; set; }

    public Boolean AlarmValue { get; set; }

    public List<String> AlarmTypesArray { get; set; }

    public List<AlarmInfoData> AlarmInfoDatas { get; set; }

    public List<String> AlarmTimeTypesAray { get; set; }

    public List<String> RecurrenceTypesArray { get; set; }

    public CustomSupportType repeatInfoDictionary { get; set; }

    public Boolean RecurrenceIsPattern { get; set; }

    public Boolean IsSupportIconType { get; set; }

    public Boolean IsSupportCalendarIcon { get; set; }

    public Boolean IsSupportRedexclamationmark { get; set; }

    public Boolean IsSupportGreenexclamationmark { get; set; }

    public Boolean IsSupportBlueexclamationmark { get; set; }

    public Boolean IsSupportBouquet { get; set; }

    public Boolean IsSupportCar { get; set; }

    public Boolean IsSupportHeart { get; set; }

    public Boolean IsSupportBeer { get; set; }

    public Boolean IsSupportStart { get; set; }

    public Boolean IsSupportBook { get; set; }

    public Boolean IsSupportYellowflower { get; set; }

    public Boolean IsSupportMilk { get; set; }

    public Boolean IsSupportbirthdaycake { get; set; }

    public Boolean IsSupportPresentbox { get; set; }

    public Boolean IsSupportRedbouquet { get; set; }

    public Boolean IsSupportCocktail { get; set; }

    public Boolean IsSupportRabbit { get; set; }

    public Boolean IsSupportMonkey { get; set; }

    public Boolean IsSupportBeerbottle { get; set; }

    public Boolean IsSupportJoystick { get; set; }

    public Boolean IsSupportLunar { get; set; }
  }
}
