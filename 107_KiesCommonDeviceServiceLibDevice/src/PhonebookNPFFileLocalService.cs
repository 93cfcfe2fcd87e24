/*
 * Loads a phonebook from an NPF file through PhonebookDBHandler, opened with the same
 * OpenMDBFormat call as MDB files but with the NPFFile type. Groups, matches and members are read
 * in that order. Matches that point at a missing member or group are dropped before the lists are
 * stored.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Kies.Common.DeviceServiceLib.DeviceDataService.Data;
using Kies.Common.DeviceServiceLib.DeviceDataService.Phonebook;
using Kies.Locale;

namespace Kies.Common.DeviceServiceLib.DeviceDataService
{
    public class PhonebookNPFFileLocalService : PhonebookLocalService
    {
        public PhonebookNPFFileLocalService(string filePath, OnStateChanged stateChanged)
            : base(filePath, stateChanged, "")
        {
        }

        public override string FilePassword
        {
            get
            {
                return "";
            }
        }

        public override ServiceState LoadFile()
        {
            return this.LoadNPFFile();
        }

        private ServiceState LoadNPFFile()
        {
            if (!File.Exists(this._filePath))
            {
                throw new InvalidDataException();
            }

            // The old data is replaced by an empty PhoneBookData before the file is opened, so it
            // stays empty when loading fails.
            this._data = new PhoneBookData();

            PhonebookDBHandler phonebookDBHandler = new PhonebookDBHandler(PhonebookDBHandler.DBType.NPFFile);
            if (phonebookDBHandler.OpenMDBFormat(this._filePath))
            {
                PhonebookItems phonebookItems = new PhonebookItems();
                PhoneBookGroupItems phoneBookGroupItems = new PhoneBookGroupItems();
                GroupMatchItems groupMatchItems = new GroupMatchItems();

                // The first read that fails stops the rest; the database is closed and
                // InvalidDataException is thrown.
                if (phonebookDBHandler.readGroupData(ref phoneBookGroupItems) == false
                    || phonebookDBHandler.readMatchData(ref groupMatchItems) == false
                    || phonebookDBHandler.readMemberData(ref phonebookItems) == false)
                {
                    phonebookDBHandler.CloseDB();
                    throw new InvalidDataException();
                }
                phonebookDBHandler.CloseDB();

                List<int> validItemList = new List<int>();
                List<int> validGroupList = new List<int>();

                phonebookItems.ForEach((item) => { validItemList.Add(item.RecordID); });
                phoneBookGroupItems.ForEach((group) => { validGroupList.Add(group.RecordID); });

                // Example: with members 1 and 2, group 1, and matches (1,1), (3,1) and (2,5), only
                // (1,1) is kept, since member 3 and group 5 were not loaded.
                groupMatchItems.RemoveAll(match => !validItemList.Contains(match.PB_ID) || !validGroupList.Contains(match.GROUP_ID));

                _data.groupList = phoneBookGroupItems;
                _data.dataList = phonebookItems;
                _data.matchList = groupMatchItems;

                return ServiceState.Loaded;
            }
            // Npf파일 로드 실패 했을 때
            else
            {
                // A file that fails to open gives the same exception as a failed read.
                throw new InvalidDataException();
            }
        }
    }
}
