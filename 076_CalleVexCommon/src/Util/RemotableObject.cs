/*
 * Object reachable across remoting boundaries by reference; SetMessage passes a string through the
 * Cache singleton to the attached observer.
 */
using System;

namespace CalleVex.Common.Util
{
    public class RemotableObject : MarshalByRefObject
    {
        public RemotableObject()
        {
        }

        public void SetMessage(string message)
        {
            Cache cache = Cache.GetInstance();
            cache.MessageString = message;
        }
    }
}
