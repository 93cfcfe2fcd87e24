/*
 * Loads a phonebook from an MDB database file through PhonebookDBHandler, reading groups, members
 * and group matches in that order. The method either returns Loaded or throws; a missing file, a
 * failed open or a failed read gives InvalidDataException.
 */
using System.IO;
using Kies.Common.DeviceServiceLib.DeviceDataService.Data;
using Kies.Locale;

namespace Kies.Common.DeviceServiceLib.DeviceDataService
{
    public class PhonebookMDBFileLocalService : PhonebookLocalService
    {
        public PhonebookMDBFileLocalService(string filePath, OnStateChanged stateChanged)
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
            return this.LoadMDBFile();
        }

        private ServiceState LoadMDBFile()
        {
            if (!File.Exists(this._filePath))
            {
                throw new InvalidDataException();
            }

            // The previous data is replaced by an empty PhoneBookData before opening, so it stays
            // empty when the load fails.
            this._data = new PhoneBookData();

            PhonebookDBHandler phonebookDBHandler = new PhonebookDBHandler(PhonebookDBHandler.DBType.MDBFile);
            if (phonebookDBHandler.OpenMDBFormat(this._filePath))
            {
                PhonebookItems phonebookItems = new PhonebookItems();
                PhoneBookGroupItems phoneBookGroupItems = new PhoneBookGroupItems();
                GroupMatchItems groupMatchItems = new GroupMatchItems();                

                // The reads stop at the first one that fails, and the database is closed before
                // the exception is thrown.
                if (phonebookDBHandler.readGroupData(ref phoneBookGroupItems) == false
                    || phonebookDBHandler.readMemberData(ref phonebookItems) == false
                    || phonebookDBHandler.readMatchData(ref groupMatchItems) == false)
                {
                    phonebookDBHandler.CloseDB();
                    throw new InvalidDataException();
                }
                phonebookDBHandler.CloseDB();

                // The three lists are stored as read, without checking that matches refer to
                // loaded members or groups.
                this._data.groupList = phoneBookGroupItems;
                this._data.dataList = phonebookItems;
                this._data.matchList = groupMatchItems;
                return ServiceState.Loaded;
            }
            // mdb파일 로드 실패 했을 때
            else
            {
                throw new InvalidDataException();
            }
        }        
    }
}
