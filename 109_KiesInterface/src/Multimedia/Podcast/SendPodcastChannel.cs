/*
 * Serializable description of a podcast channel with its episodes, plus a Completed event raised
 * by Complete(). The event's backing field is marked NonSerialized, so handlers are not serialized
 * and a deserialized copy starts with none.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Kies.Interface.Device;

namespace Kies.Interface.Multimedia.Podcast
{
  [Serializable]
  public class SendPodcastChannel
  {
    public bool IsSubscription { get; set; }
    public bool IsEpisodeDownload { get; set; }
    public string FeedUri { get; set; }
    public List<SendPodcastEpisode> Episodes { get; set; }
    public string DeviceName { get; set; }
    public IDeviceConnectionInfo DeviceConnectionInfo { get; set; }

		[field: NonSerialized]
		public event Action<object> Completed;

    public void Complete()
    {
	    if(Completed != null)
	    {
		    Completed(this);
	    }
    }

	  /// <summary>
	  /// Makes a shallow copy: the new Episodes list holds the same episode objects,
	  /// DeviceConnectionInfo is shared, and Completed handlers are not copied. A null or empty
	  /// FeedUri or DeviceName stays null in the clone. Any exception yields false and a null
	  /// clone.
	  /// </summary>
	  public bool TryClone(out SendPodcastChannel cloneData)
	  {
		  bool result = false;
		  cloneData = null;

		  try
		  {
			  cloneData = new SendPodcastChannel();
			  cloneData.IsEpisodeDownload = this.IsEpisodeDownload;
			  cloneData.IsSubscription = this.IsSubscription;
			  if(!string.IsNullOrEmpty(this.FeedUri))
			  {
				  cloneData.FeedUri = this.FeedUri.ToString();
			  }
			  if (!string.IsNullOrEmpty(this.DeviceName))
			  {
				  cloneData.DeviceName = this.DeviceName.ToString();
			  }
			  cloneData.DeviceConnectionInfo = this.DeviceConnectionInfo;
			  if (this.Episodes != null)
			  {
				  cloneData.Episodes = this.Episodes.ToArray().ToList();
			  }

			  result = true;
		  }
		  catch (Exception)
		  {
			  cloneData = null;
		  }

		  return result;
	  }
  }
}
