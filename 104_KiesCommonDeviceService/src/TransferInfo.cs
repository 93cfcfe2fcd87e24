/*
 * Holds the tally for one media transfer: counters per outcome, the file jobs it covers, progress
 * counts and the media category, all starting at zero, empty, false or Unknown. Callers update the
 * counters, and the two methods derive totals from them.
 */
using System;
using System.Collections.Generic;
using Kies.Common.DeviceServiceLib.Interface.FileService;
using Kies.Common.DeviceServiceLib.DeviceDataService;


namespace Kies.Common.DeviceService
{
    public class TransferInfo
    {
        public enum MediaType
        {
            Unknown = 0,
            Music,
            Photo,
            Video,
            Ebook,
            MyImage,
            Ringtone,
            StoryAlbum,
        };
        /// <summary>
        /// Created once in the constructor and exposed only by reference, so callers fill it in
        /// place.
        /// </summary>
        private List<IFileJob_> _fileJobList;

        public int SuccessCount { get; set; }
        public int FailCount { get; set; }
        public int NotEnoughCount { get; set; }
        public int NotSupportedCount { get; set; }
        public int IgnoreCount { get; set; }
        public int TotalCount { get; set; }
         
        public bool TransferPlugin { get; set; }
        public bool ForceExecuteAddToPCLib { get; set; }


        public List<IFileJob_> FileJobList
        {
            get { return _fileJobList; }
        }

        public int CurrentProgressCount { get; set; }
        public int TotalProgressCount { get; set; }

        public TransferInfo.MediaType Type { get; set; }
        public TransferInfo()
        {
            SuccessCount = 0;
            FailCount = 0;
            NotEnoughCount = 0;
            NotSupportedCount = 0;
            TotalCount = 0;
            _fileJobList = new List<IFileJob_>();

            CurrentProgressCount = 0;
            TotalProgressCount = 0;
            IgnoreCount = 0;
            TransferPlugin = false;
            ForceExecuteAddToPCLib = false;
            Type = TransferInfo.MediaType.Unknown;

        }


        /// <summary>
        /// Sums every non-success outcome except ignored files; e.g. Fail 2, NotSupported 1,
        /// NotEnough 1 gives 4.
        /// </summary>
        public int GetFailedCount()
        {
            return FailCount + NotSupportedCount + NotEnoughCount;
        }
        /// <summary>
        /// Files handled so far, counting successes plus every failure kind but not IgnoreCount;
        /// e.g. Success 5 with 4 failures gives 9.
        /// </summary>
        public int GetCurrentCount()
        {
            return SuccessCount + FailCount + NotEnoughCount + NotSupportedCount;
        }
    }
}
