// Stand-in for RasClass, the coclass of the native RAS wrapper server (it dials the internet
// through a phone's modem) that RASWraperLib (100) imports; 100's project compiles this file in
// place of the [ComImport] class. No phone modem and no dial-up link are here: every call that
// needs one reports failure (0), no dial-up entry is written and no RAS event is raised.
using System;

namespace RASWraperLib
{
    public class RasClass : IRas, Ras, _IRasEvents_Event
    {
        /// <summary>The result of a call that needs the modem or the link.</summary>
        public const int Failed = 0;

        public virtual int InitConnetion(int nDCID, int pID) { return Failed; }
        public virtual int GetDeviceID(int nDCID, int pID) { return Failed; }
        public virtual int ToPhone(int nDCID, int pID) { return Failed; }

        public virtual int CreatePhonebook(int Port, string ConnectionName, string Country, string Provider, string APN, string PhoneNumber,
            int Type, string FisrtDNSAddress, string SecondDNSAddress, string ID, string PW, string DeviceName,
            int Supported, int SubEntryIndex, string MinimalDataRate, string RequiredDataRate)
        {
            return Failed;
        }

        public virtual int RasConnect(string sProfileName) { return Failed; }
        public virtual int RasDisconnnect() { return Failed; }
        public virtual void OpenConnect() { }
        public virtual void Disconnect() { }

        // No RAS event is raised, so no handler is kept.
        public virtual void add_RasError(_IRasEvents_RasErrorEventHandler handler) { }
        public virtual void remove_RasError(_IRasEvents_RasErrorEventHandler handler) { }
        public virtual void add_RasState(_IRasEvents_RasStateEventHandler handler) { }
        public virtual void remove_RasState(_IRasEvents_RasStateEventHandler handler) { }
    }
}
