using Kies.Interface.Device;
using Kies.Interface.Framework;
using Kies.Interface.Multimedia;

namespace Kies.Plugin.DeviceCommonLib
{
    /// <summary>
    /// Device view model base for the story album list: an album is opened by asking the device
    /// to write its meta list file, which the viewer then reads.
    /// </summary>
    public abstract class DeviceCommBaseVMForSA : DeviceCommBaseVM
    {
        private string _metaCategory;
        private string _metaFileType;
        private int _metaCount;
        private string _metaId;

        protected DeviceCommBaseVMForSA(DevicePluginBase plugin, EContentsType contentsType)
            : base(plugin, contentsType)
        {
        }

        private IMetaFileCreater MetaFileCreater
        {
            get
            {
                if (Plugin == null || Plugin.DeviceHelper == null)
                    return null;
                return Plugin.DeviceHelper.GetMetaFileCreater();
            }
        }

        /// <summary>
        /// True when the device can write the meta list files the album viewer reads.
        /// </summary>
        protected bool CheckHTML5Viewer()
        {
            return MetaFileCreater != null;
        }

        /// <summary>
        /// Asks the device to write the meta list file of one item (category "storyalbum",
        /// file type "metaitem" or "metaview").
        /// </summary>
        protected void SendCreateMetaListFile(string category, string fileType, int count, string id)
        {
            IMetaFileCreater creater = MetaFileCreater;
            if (creater == null)
                return;
            _metaCategory = category;
            _metaFileType = fileType;
            _metaCount = count;
            _metaId = id;
            creater.CreateMetaFile(Plugin.DeviceHost, category, fileType, count, id);
        }

        /// <summary>
        /// Cancels the meta list file the device is writing.
        /// </summary>
        public override void ReadToPlayInfoCancel_Exec()
        {
            IMetaFileCreater creater = MetaFileCreater;
            if (creater != null && _metaCategory != null)
            {
                creater.CreateCancelMetaFile(Plugin.DeviceHost, _metaCategory, _metaFileType, _metaCount, _metaId);
            }
            _metaCategory = null;
            _IsShowHTML5Viewer = false;
            base.ReadToPlayInfoCancel_Exec();
        }
    }
}
