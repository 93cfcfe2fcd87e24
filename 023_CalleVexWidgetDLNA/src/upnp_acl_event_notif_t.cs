/*
 * Reads a fixed-layout UPnP access-control event notice from bytes: two 32-bit values for the
 * event and access type, then fixed-size IP, MAC and device-name byte fields. FromByte fills them
 * in that order. The getters return the internal arrays themselves, so a caller that writes to
 * them changes this object.
 */
using System;

namespace CalleVex.Widget.DLNA 

{
    class upnp_acl_event_notif_t
    {
        /// <summary>
        /// 4 + 4 + 16 + 18 + 32 = 74 bytes, the exact span FromByte reads.
        /// </summary>
        public const int upnp_acl_event_notif_t_size = 4 + 4 + 16 + 18 + 32;

        private upnp_acl_event_t event_type = upnp_acl_event_t.UPNP_ACL_EVENT_ADD_CP;

        private upnp_acl_t acl_type = upnp_acl_t.UPNP_ACL_P;

        private byte[] ip_addr = new byte[16];

        private byte[] mac_addr = new byte[18];

        private byte[] dev_name = new byte[32];


        public upnp_acl_event_t EventType
        {
            get { return event_type; }
            set { event_type = value; }
        }

        public upnp_acl_t AclType
        {
            get { return acl_type; }
            set { acl_type = value; }
        }

        public byte[] getIpAddress()
        {
            return ip_addr;
        }

        public byte[] getMacAddress()
        {
            return mac_addr;
        }

        public byte[] getDeviceName()
        {
            return dev_name;
        }

        public bool FromByte(byte[] bytes)
        {
            try
            {
                int offset = 0;

                // BitConverter reads in the machine's byte order.
                event_type = (upnp_acl_event_t)BitConverter.ToInt32(bytes, offset);
                offset += 4;

                acl_type = (upnp_acl_t)BitConverter.ToInt32(bytes, offset);
                offset += 4;

                Buffer.BlockCopy(bytes, offset, ip_addr, 0, 16);
                offset += 16;

                Buffer.BlockCopy(bytes, offset, mac_addr, 0, 18);
                offset += 18;

                Buffer.BlockCopy(bytes, offset, dev_name, 0, 32);
            }
            catch (Exception e)
            {
                // A short or null buffer throws and ends up here; fields read before the failure
                // keep their new values.
                return false;
            }
            return true;
        }
    }
}
