using System;
using System.Collections.Generic;
using System.Text;
using System.Xml.Linq;


namespace OutlookAddInNet4
{
    using System;

    using System.Windows.Forms;

    using Microsoft.Office.Tools.Outlook;

    using Microsoft.Office.Interop.Outlook;

    using Microsoft.Win32;

    using System.Diagnostics;

    using System.IO;

    using System.Collections.Generic;


    using System.Timers;
    [Microsoft.VisualStudio.Tools.Applications.Runtime.StartupObjectAttribute(0)]
    [System.Security.Permissions.PermissionSetAttribute(System.Security.Permissions.SecurityAction.Demand, Name="FullTrust")]
    public sealed partial class ThisAddIn : Microsoft.Office.Tools.Outlook.OutlookAddInBase
    {
        internal Microsoft.Office.Tools.CustomTaskPaneCollection CustomTaskPanes;

        internal Microsoft.Office.Interop.Outlook.Application Application;

        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "10.0.0.0")]
        public ThisAddIn(global::Microsoft.Office.Tools.Outlook.Factory factory, global::System.IServiceProvider serviceProvider) :
                base(factory, serviceProvider, "AddIn", "ThisAddIn")
        {
            global::OutlookAddInNet4.Globals.Factory = factory;
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "10.0.0.0")]
        protected override void Initialize()
        {
            base.Initialize();
		    this.Application = base.GetHostItem<Microsoft.Office.Interop.Outlook.Application>(typeof(Microsoft.Office.Interop.Outlook.Application), "Application");
            global::OutlookAddInNet4.Globals.ThisAddIn = this;
            System.Windows.Forms.Application.EnableVisualStyles();
            this.InitializeCachedData();
		    this.InitializeControls();
            this.InitializeComponents();
            this.InitializeData();
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "10.0.0.0")]
        protected override void FinishInitialization()
        {
            this.InternalStartup();
            this.OnStartup();
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "10.0.0.0")]
        protected override void InitializeDataBindings()
        {
            this.BeginInitialization();
            this.BindToData();
            this.EndInitialization();
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "10.0.0.0")]
        private void InitializeCachedData()
        {
            if ((this.DataHost == null))
            {
                return;
            }
            if (this.DataHost.IsCacheInitialized)
            {
                this.DataHost.FillCachedData(this);
            }
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "10.0.0.0")]
        private void InitializeData()
        {
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "10.0.0.0")]
        private void BindToData()
        {
        }

        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private void StartCaching(string MemberName)
        {
            this.DataHost.StartCaching(this, MemberName);
        }

        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private void StopCaching(string MemberName)
        {
            this.DataHost.StopCaching(this, MemberName);
        }

        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private bool IsCached(string MemberName)
        {
            return this.DataHost.IsCached(this, MemberName);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "10.0.0.0")]
        private void BeginInitialization()
        {
            this.BeginInit();
            this.CustomTaskPanes.BeginInit();
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "10.0.0.0")]
        private void EndInitialization()
        {
            this.CustomTaskPanes.EndInit();
            this.EndInit();
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "10.0.0.0")]
        private void InitializeControls()
        {
		    this.CustomTaskPanes = global::OutlookAddInNet4.Globals.Factory.CreateCustomTaskPaneCollection(null, null, "CustomTaskPanes", "CustomTaskPanes", this);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "10.0.0.0")]
        private void InitializeComponents()
        {
        }

        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private bool NeedsFill(string MemberName)
        {
            return this.DataHost.NeedsFill(this, MemberName);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "10.0.0.0")]
        protected override void OnShutdown()
        {
            ((System.IDisposable)(this.CustomTaskPanes)).Dispose();
            base.OnShutdown();
        }

        #region BugFix

        void _AddBugFixTimer_Tick(object sender, EventArgs e)
        {
            if(!CheckAddedItemCount())
            {
                File.Delete(_sFileNameC);
                GetAllDefaultContacts();
            }
        }

        void _timer_Tick(object sender, EventArgs e)
        {
            CleanDeleteLogFile();
        }


        #endregion


        #region 事件处理

        private void GetAllDefaultContacts()
        {
            string sLine = string.Empty;
            try
            {
                StreamWriter FileWriter = File.AppendText(_sFileNameC);
                FileWriter.NewLine = "\r\n";
                foreach (ContactItem c in _contactItems)
                {
                    sLine = GetContactsInfo(c, sLine);
                    FileWriter.WriteLine(sLine);
                    FileWriter.Flush();
                }
                FileWriter.Close();
            }
            catch
            {
                return;
            }
            Registry.SetValue(_root, "IsFirstSync", 0, RegistryValueKind.DWord);
        }

        private string GetContactsInfo(ContactItem contact, string sInfo)
        {
            return GetContactsInfo(contact, sInfo, false);
        }


        private string GetContactsInfo(ContactItem contact, string sInfo, bool bIsDeleted)
        {
            string SLine = "{0}%SYNBRK%{1}%SYNBRK%{2}%SYNBRK%{3}%SYNBRK%{4}%SYNBRK%{5}";
            object[] data = new object[]{@contact.EntryID, bIsDeleted ? DateTime.Now.ToUniversalTime().ToString("u") : contact.LastModificationTime.ToUniversalTime().ToString("u"),
                contact.LastName == null ?"" : contact.LastName,
                contact.FirstName == null? "":contact.FirstName, GetKeyPhoneNumber(contact), GetKeyEmailAddress(contact)};
            sInfo = string.Format(SLine, data);
            return sInfo;
        }



        private void ContactItems_ItemRemove()
        {
        }
        void ContactItems_ItemChange(object Item)
        {
            Trace.WriteLine("start ContactItems_ItemChange");
            ContactItem c = Item as ContactItem;
            if (c == null)
                return;
            string sLine = string.Empty;
            StreamWriter FileWriter = null;
            try
            {
                FileWriter = File.AppendText(_sFileNameU);
                FileWriter.NewLine = "\r\n";
            }
            catch
            {
                return;
            }
            sLine = GetContactsInfo(c, sLine);
            FileWriter.WriteLine(sLine);
            FileWriter.Flush();
            FileWriter.Close();
            _updateAction.AddActionKey(c.EntryID);
            Trace.WriteLine("End ContactItems_ItemChange");
        }

        void ContactItems_ItemAdd(object Item)
        {
            Trace.WriteLine("start ContactItems_ItemAdd");
            ContactItem c = Item as ContactItem;
            if (c == null)
                return;
            string sLine = string.Empty;
            StreamWriter FileWriter = null;
            try
            {
                FileWriter = File.AppendText(_sFileNameC);
                FileWriter.NewLine = "\r\n";
            }
            catch
            {
                return;
            }
            sLine = GetContactsInfo(c, sLine);
            FileWriter.WriteLine(sLine);
            FileWriter.Flush();
            FileWriter.Close();
            Trace.WriteLine("end ContactItems_ItemAdd : " + c.FirstName + c.LastName);
        }

        private bool CheckAddedItemCount()
        {
            int n = _contactItems.Count;
            StreamReader FileReader = null;
            try
            {
                FileReader = new StreamReader(_sFileNameC);
            }
            catch
            {
                return false;
            }
            string s = FileReader.ReadToEnd();
            FileReader.Close();
            int m = 0;
            int begin = 0;
            while (true)
            {
                int end = s.IndexOf("\r\n", begin);
                if (end == -1)
                {
                    break;
                }
                else
                {
                    begin = end + 2;
                    m++;
                }
            }
            if (m+5 < n)
            {
                return false;
            }
            return true;
        }

        void _contactFolder_BeforeItemMove(object Item, MAPIFolder MoveTo, ref bool Cancel)
        {
            Trace.WriteLine("Start _contactFolder_BeforeItemMove");
            ContactItem c = Item as ContactItem;
            string sInfo = string.Empty;
            if (c == null)
                return;
            StreamWriter FileWriter = null;
            try
            {
                FileWriter = File.AppendText(_sFileNameD);
                FileWriter.NewLine = "\r\n";
            }
            catch
            {
                return;
            }
            sInfo = GetContactsInfo(c, sInfo, true);
            FileWriter.WriteLine(sInfo);
            FileWriter.Flush();
            FileWriter.Close();
            _deleteAction.AddActionKey(c.EntryID);
            Trace.WriteLine("End _contactFolder_BeforeItemMove");
        }

        private void DeleteOldDataFromCreateLog(Dictionary<string, int> EntryIDs)
        {
            StreamReader FileReader = null;
            try
            {
                FileReader = new StreamReader(_sFileNameC);
            }
            catch
            {
                return;
            }
            string s = FileReader.ReadToEnd();
            FileReader.Close();
            foreach (KeyValuePair<string, int> pair in EntryIDs)
            {
                string EntryID = pair.Key;
                int idx = s.IndexOf(EntryID);
                if (idx != -1)
                {
                    int len = s.IndexOf("\r\n", idx);
                    if (len != -1)
                        s = s.Remove(idx, len + 2 - idx);
                }
            }
            {
                StreamWriter FileWriter = null;
                try
                {
                    FileWriter = new StreamWriter(_sFileNameC);
                }
                catch
                {
                    return;
                }
                FileWriter.Write(s);
                FileWriter.Flush();
                FileWriter.Close();
            }
        }

        private void DeleteOldDataFromUpdateLog(Dictionary<string, int> EntryIDs,bool bIsUpdate)
        {
            StreamReader FileReader = null;
            try
            {
                FileReader = new StreamReader(_sFileNameU);
            }
            catch
            {
                return;
            }
            string s = FileReader.ReadToEnd();
            FileReader.Close();
            foreach (KeyValuePair<string, int> pair in EntryIDs)
            {
                string EntryID = pair.Key;
                int idx = s.IndexOf(EntryID);
                if (idx != -1)
                {
                    int len = s.IndexOf("\r\n", idx);
                    if (len != -1)
                    {
                        int lastIdx = 0;
                        if (bIsUpdate)
                        {
                            lastIdx = s.LastIndexOf(EntryID);
                            if (idx == lastIdx)
                                continue;
                        }
                        s = s.Remove(idx, len + 2 - idx);
                    }
                }
            }
            {
                StreamWriter FileWriter = null;
                try
                {
                    FileWriter = new StreamWriter(_sFileNameU);
                }
                catch
                {
                    return;
                }
                FileWriter.Write(s);
                FileWriter.Flush();
                FileWriter.Close();
            }
        }

        private void CleanDeleteLogFile()
        {
            string sLastSyncDate = null;
            string strLastSync = null;
            string[] sInfoArray = null;
            try
            {
                object value = Registry.GetValue(_root, "OutlookSyncDate", "");
                strLastSync = value == null ? "" : value as string;
            }
            catch
            {
            }
            if (string.IsNullOrEmpty(strLastSync))
            {
                return;
            }
            string[] SplitArray = { ";" };
            sInfoArray = strLastSync.Split(SplitArray, StringSplitOptions.RemoveEmptyEntries);
            if (sInfoArray.Length < 5)
            {
                return;
            }
            if (string.IsNullOrEmpty(sInfoArray[4]))
            {
                return;
            }
            sLastSyncDate = sInfoArray[4];
            DateTime date;
            if (DateTime.TryParse(sLastSyncDate, out date))
            {
                DeleteOldDataFromDeleteLog(date);
            }
        }
        private void DeleteOldDataFromDeleteLog(DateTime dtLastSync)
        {
            List<AddInLogInfo> dataList = new List<AddInLogInfo>();
            StreamReader FileReader = null;
            try
            {
                FileReader = new StreamReader(_sFileNameD);
            }
            catch
            {
                return;
            }

            string sInfo = string.Empty;
            while ((sInfo = FileReader.ReadLine()) != null)
            {
                if (string.IsNullOrEmpty(sInfo))
                    continue;
                string[] items = sInfo.Split(_sSplit, StringSplitOptions.RemoveEmptyEntries);
                DateTime date = DateTime.MinValue;
                if (items.Length > 2 && DateTime.TryParse(items[1], out date))
                    dataList.Add(new AddInLogInfo(date, sInfo));
            }
            FileReader.Close();
            StringBuilder sb = new StringBuilder();
            foreach (AddInLogInfo info in dataList)
            {
                if (info._dtSync >= dtLastSync)
                {
                    sb.AppendLine(info._sInfo);
                }
            }
            StreamWriter FileWriter = null;
            try
            {
                FileWriter = new StreamWriter(_sFileNameD);
            }
            catch
            {
                return;
            }
            FileWriter.Write(sb.ToString());
            FileWriter.Close();
        }

        private void DifferdUpdateActionHandler()
        {
            Dictionary<string, int> dic = _updateAction.GetActions();
            DeleteOldDataFromUpdateLog(dic,true);
        }

        private void DifferdDeleteActionHandler()
        {
            Dictionary<string, int> dic = _deleteAction.GetActions();
            Trace.WriteLine("Start DifferdDeleteActionHandler");
            DeleteOldDataFromCreateLog(dic);
            DeleteOldDataFromUpdateLog(dic,false);
            Trace.WriteLine("   End DifferdDeleteActionHandler");
        }

        #endregion

        #region 辅助方法

        private string GetKeyPhoneNumber(ContactItem c)
        {
            if (c.MobileTelephoneNumber != null)
                return c.MobileTelephoneNumber;
            if (c.HomeTelephoneNumber != null)
                return c.HomeTelephoneNumber;
            if (c.Home2TelephoneNumber != null)
                return c.Home2TelephoneNumber;
            if (c.BusinessTelephoneNumber != null)
                return c.BusinessTelephoneNumber;
            if (c.Business2TelephoneNumber != null)
                return c.Business2TelephoneNumber;
            if (c.HomeFaxNumber != null)
                return c.HomeFaxNumber;
            if (c.BusinessFaxNumber != null)
                return c.BusinessFaxNumber;
            if (c.CarTelephoneNumber != null)
                return c.CarTelephoneNumber;
            if (c.ISDNNumber != null)
                return c.ISDNNumber;
            if (c.CompanyMainTelephoneNumber != null)
                return c.CompanyMainTelephoneNumber;
            if (c.RadioTelephoneNumber != null)
                return c.RadioTelephoneNumber;
            if (c.OtherTelephoneNumber != null)
                return c.OtherTelephoneNumber;
            return string.Empty;
        }

        private string GetKeyEmailAddress(ContactItem c)
        {
            if (c.Email1Address != null)
                return c.Email1Address;
            if (c.Email2Address != null)
                return c.Email2Address;
            if (c.Email3Address != null)
                return c.Email3Address;
            return string.Empty;
        }

        #endregion

        private void ThisAddIn_Shutdown(object sender, System.EventArgs e)
        {
            Registry.SetValue(_root, "AddInStarted", 0, RegistryValueKind.DWord);
        }

        private class AddInLogInfo
        {
            public DateTime _dtSync = DateTime.MinValue;
            public string _sInfo = string.Empty;

            public AddInLogInfo(DateTime dtSync,string sInfo)
            {
                _dtSync = dtSync;
                _sInfo = sInfo;
            }
        }

        #region VSTO generated code
		
		private void InternalStartup()
		{
			this.Startup += new System.EventHandler(ThisAddIn_Startup);
            this.Shutdown += new System.EventHandler(ThisAddIn_Shutdown);
		}

        #endregion


    }

    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "10.0.0.0")]
    internal sealed partial class ThisFormRegionCollection : Microsoft.Office.Tools.Outlook.FormRegionCollectionBase
    {
        public ThisFormRegionCollection(System.Collections.Generic.IList<Microsoft.Office.Tools.Outlook.IFormRegion> list) :
                base(list)
        {
        }
    }
}
