using System;
using System.ComponentModel;
using System.IO;
using Kies.Common.DeviceServiceLib.DeviceDataService.Data;

namespace Kies.Common.DeviceServiceLib.DeviceDataService
{
    /// <summary>
    /// A phonebook kept in a file on the PC. Each file format (SPB, CSV, vCard, ...) is a subclass
    /// that reads the file in LoadFile and writes it in SaveFile; this class runs them as the
    /// service's loading and saving work and keeps the error flags that the batch service reads.
    /// </summary>
    public class PhonebookLocalService : PimsLocalServiceBase<PhoneBookData>
    {
        public static Boolean IsPhonebookComputerErrorLoad = false;
        public static Boolean IsPhonebookComputerErrorSave = false;
        public static Boolean IsPhonebookComputerErrorUnknown = false;

        public PhonebookLocalService(string filePath, OnStateChanged stateChanged, string password)
            : base(filePath, password, stateChanged)
        {
        }

        public PhonebookLocalService(string filePath, OnStateChanged stateChanged)
            : this(filePath, stateChanged, "")
        {
        }

        public PhonebookLocalService(string filePath, OnStateChanged stateChanged, CSVPasringData parsData)
            : this(filePath, stateChanged, "")
        {
        }

        public PhonebookLocalService(string filePath, OnStateChanged stateChanged, CSVEncodingConfig csvEncodingConfig)
            : this(filePath, stateChanged, "")
        {
        }

        /// <summary>
        /// The service for the file's format, chosen by its extension; null for a format that no
        /// phonebook service reads.
        /// </summary>
        public static PhonebookLocalService GetPhonebookLocalService(string filePath, OnStateChanged stateChanged, string password)
        {
            switch (Path.GetExtension(filePath).ToLowerInvariant())
            {
                case ".spb":
                case ".spba":
                    return new PhonebookSPBFileLocalService(filePath, stateChanged, password);
                case ".ecsv":
                    return new PhonebookECSVFileLocalService(filePath, stateChanged, password);
                case ".csv":
                    return new PhonebookCSVFileLocalService(filePath, stateChanged);
                case ".vcf":
                    return new PhonebookVCardFileLocalService(filePath, stateChanged, password);
                case ".lef":
                    return new PhonebookLefFileLocalService(filePath, stateChanged);
                case ".npf":
                    return new PhonebookNPFFileLocalService(filePath, stateChanged);
                case ".mdb":
                    return new PhonebookMDBFileLocalService(filePath, stateChanged);
                default:
                    return null;
            }
        }

        /// <summary>Reads the file into _data and returns the state that the load ends in.</summary>
        public virtual ServiceState LoadFile()
        {
            return ServiceState.Failed;
        }

        /// <summary>Writes _data to the file; a failure is thrown.</summary>
        public virtual void SaveFile()
        {
            throw new NotSupportedException();
        }

        protected override void DoLoadingWork(object sender, DoWorkEventArgs ev)
        {
            if (State != ServiceState.Loading)
                _autoResetEvent.WaitOne(new TimeSpan(0, 0, 10));

            try
            {
                ServiceState loadState = LoadFile();
                if (loadState == ServiceState.Failed)
                    IsPhonebookComputerErrorLoad = true;
                State = (loadState != ServiceState.None) ? loadState : ServiceState.Loaded;
            }
            catch (Exception e)
            {
                ServiceEventArgs args = new ServiceEventArgs();
                args.errExcetion = e;
                IsPhonebookComputerErrorLoad = true;
                _eventArgs = args;
                args.PrevState = State;
                State = ServiceState.Failed;
            }
        }

        protected override void DoSavingWork(object sender, DoWorkEventArgs ev)
        {
            if (State != ServiceState.Saving)
                _autoResetEvent.WaitOne(new TimeSpan(0, 0, 10));

            try
            {
                SaveFile();
                State = ServiceState.Saved;
            }
            catch (Exception e)
            {
                ServiceEventArgs args = new ServiceEventArgs();
                args.errExcetion = e;
                if (e is IOException)
                {
                    args.err = SerivceErrorReason.MemoryFull;
                }
                else
                {
                    IsPhonebookComputerErrorSave = true;
                }
                _eventArgs = args;
                args.PrevState = State;
                State = ServiceState.Failed;
            }
        }
    }
}
