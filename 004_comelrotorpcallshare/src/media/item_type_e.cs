/*
 * Item kinds numbered zero to four, with unknown last.
 */
namespace com.elrotor.pc.allshare.media
{
    public enum item_type_e{
		ITEM_TYPE_FOLDER = 0,
        ITEM_TYPE_IMAGE = 1,
        ITEM_TYPE_AUDIO = 2,
        ITEM_TYPE_VIDEO = 3,
        ITEM_TYPE_UNKNOWN = 4
    }
}
