/*
 * A value type that holds one Content reference.
 */
namespace com.elrotor.pc.allshare.media
{
    /// <exclude />  
    struct ReqData
    {
        public Content cpObj;
    }
}
