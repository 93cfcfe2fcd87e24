/*
 * Holds the list of DMR elements and tracks their play state. A lazily created, locked singleton
 * is reached through Instance, while the public constructor builds separate instances tied to a
 * MainViewModel. SetClose stops every element that is still playing or busy and ends its add-play
 * thread. SetPlayState records a new state for one element under its lock and, on a stop, resets
 * that element's player position controls on the UI thread.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Xml.Serialization;
using System.Windows;
using System.Windows.Threading;

using CalleVex.Widget.DLNA.View;

namespace CalleVex.Widget.DLNA.ViewModels
{
    public class DMRListViewModel : ViewModelBase
    {
        private MainViewModel _mainVM = null;
        private DMRList dmr_LIST = new DMRList();
        public DMRList DMR_LIST
        {
            get
            {
                return dmr_LIST;
            }
            set
            {
                dmr_LIST = value;
            }
        }

        static DMRListViewModel instance = null;

        public static DMRListViewModel Instance
        {
            get
            {
                // Locking on the type means concurrent first calls create only one instance.
                lock (typeof(DMRListViewModel))
                {
                    if (instance == null)
                    {
                        instance = new DMRListViewModel();
                    }

                    return instance;
                }
            }
        }

        private DMRListViewModel()
        {
            // Only in the designer is the list loaded from an XML file through XmlSerializer; at
            // run time the private constructor leaves the list empty.
            if (System.ComponentModel.DesignerProperties.GetIsInDesignMode(new DependencyObject()))
            {
                FileStream fs = File.OpenRead("c:\\TempData\\DMRListViewModel.xml");
                XmlSerializer xmlSerializer = new XmlSerializer(this.DMR_LIST.GetType());
                this.DMR_LIST = (DMRList)xmlSerializer.Deserialize(fs);
                fs.Close();
            }
        }

        /// <summary>
        /// This constructor does not set the singleton, so Instance and objects built here hold
        /// different lists.
        /// </summary>
        public DMRListViewModel(MainViewModel mainVM)
        {
            _mainVM = mainVM;
        }

        /// <summary>
        /// DMRListviewModel Close
        /// </summary>
        public void SetClose()
        {
            Global.DebugLog("DMRListViewModel.SetClose(ENTER)");
            try
            {
                foreach (DMRElement element in dmr_LIST)
                {
                    if (element != null)
                    {
                        // An element needs a stop when it is not in StateStop or has a pending
                        // action, and StopMedia(true) stops it muted. KillAddPlayThread runs for
                        // every non-null element either way.
                        if (element.PlayState != Global._enumPlayState.StateStop || element.DMRAction != Global._enumDMRAction.ActionIdle)
                        {
                            Global.DebugLog("Not stoped DMR Stopp:" + element.UDN);
                            element.StopMedia(true); // mute
                        }
                        else
                        {
                            Global.DebugLog("DMR Already Stopped:" + element.UDN);
                        }
                        element.KillAddPlayThread();
                    }
                }
            }catch(Exception ex)
            {
                Global.DebugLog(ex.ToString());
            }
            Global.DebugLog("DMRListViewModel.SetClose(EXIT)");
        }

        /// <summary>
        /// DMR PlayState 상태 재설정
        /// </summary>
        /// <param name="dmrUdn"></param>
        /// <param name="nState"></param>
        public void SetPlayState(string dmrUdn, Global._enumPlayState nState)
        {
            Global.DebugLog("SetPlayState(ENTER)");
            try
            {
                CalleVex.Widget.DLNA.View.DMRPlayer dmrPlayer = null;

                foreach (DMRElement element in dmr_LIST)
                {
                    // Only the first element with a matching UDN is updated, and the break skips
                    // the rest.
                    if (element.UDN.Equals(dmrUdn))
                    {
                        // The player lookup and the state change happen under the element's
                        // DmrLock; returning inside the lock still releases it.
                        lock (element.DmrLock)
                        {
                            dmrPlayer = element.DmrPlayer;

                            element.OldPlayState = element.PlayState;
                            element.PlayState = nState;
                            element.DMRAction = Global._enumDMRAction.ActionIdle;

                            // A change into or out of StateTransitioning updates the stored state
                            // but skips the UI reset and the exit log. For example, Playing to
                            // Transitioning and Transitioning to Stop both return here.
                            if (nState == Global._enumPlayState.StateTransitioning || element.OldPlayState == Global._enumPlayState.StateTransitioning)
                            {
                                Global.DebugLog("StateTransitioning - No Effect");
                                return;
                            }
                        }
                        break;
                    }
                }

                // dmrPlayer stays null when no UDN matches or the element has no player, and then
                // nothing more happens.
                if (dmrPlayer != null)
                {
                    if (nState == Global._enumPlayState.StateStop)
                    {
                        // Invoke runs synchronously on the application's UI thread, so the slider
                        // reset to 0 of 10000 and the cleared isChangedByExternal flag are in
                        // place before SetPlayState returns.
                        Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, (Action)(() =>
                        {
                            dmrPlayer.MediaPosition = 0;
                            dmrPlayer.sl_Time.Value = 0;
                            dmrPlayer.sl_Time.Maximum = 10000;
                            dmrPlayer.isChangedByExternal = false;
                        }));
                    }
                }
            }
            catch (Exception ex)
            {
                Global.DebugLog(ex.ToString());
            }
            Global.DebugLog("SetPlayState(EXIT)");
        }
    }
}
