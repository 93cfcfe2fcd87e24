/*
 * Holds one podcast media item as private fields behind get/set properties, plus a read-only
 * MediaType derived from Type. Each setter writes only when the new value differs from the stored
 * one. Nothing else happens on change, so setters can be called in any order. MediaType is
 * recomputed on every read, so a new Type is reflected at once.
 */
using System;

namespace Kies.Interface.Multimedia.Podcast
{
  public class PodcastMedia
  {
    /// <summary>
    /// Backing fields start at their type defaults: null strings, zero numbers, TimeSpan.Zero,
    /// DateTime.MinValue and each enum's default value.
    /// </summary>
    int nID;
    int postNID;
    TimeSpan duration;
    string url;
    long length;
    string type;
    string filePath;
    EMediaType detailMediaType;
    string detailMediaTypeString;
    EMediaProperty drmProperty;
    int bitRate;
    int samplingRate;
    string audioCodec;
    string videoCodec;
    DateTime downloadDate;
    DateTime lastPlayDate;
    string postGuid;

    public string PostGuid
    {
      get
      {
        return postGuid;
      }
      set
      {
        // String != compares content, so assigning an equal string held in a different instance
        // keeps the instance already stored.
        if (postGuid != value)
        {
          postGuid = value;
        }
      }
    }

    /// <summary>
    /// Looks only at the first '/'-separated token of Type, ignoring case. "audio/mpeg" gives Audio
    /// and "Video/mp4" gives Video. "/audio" also gives Audio, because empty tokens are removed.
    /// Null, an empty string or any other first token, such as "application", gives Nothing.
    /// </summary>
    public MediaType MediaType
    {
      get
      {
        if (Type != null)
        {
          char[] separator = new char[] { '/' };

          string[] tokens = Type.Split(separator, StringSplitOptions.RemoveEmptyEntries);

          if (tokens.Length > 0)
          {
            if (tokens[0].ToLowerInvariant() == "audio")
              return MediaType.Audio;

            else if (tokens[0].ToLowerInvariant() == "video")
              return MediaType.Video;
          }
        }

        return MediaType.Nothing;
      }
    }

    public int NID
    {
      get
      {
        return nID;
      }

      set
      {
        if (nID != value)
        {
          nID = value;
        }
      }
    }

    public int PostNID
    {
      get
      {
        return postNID;
      }

      set
      {
        if (postNID != value)
        {
          postNID = value;
        }
      }
    }

    public TimeSpan Duration
    {
      get
      {
        return duration;
      }

      set
      {
        if (duration != value)
        {
          duration = value;
        }
      }
    }

    public string URL
    {
      get
      {
        return url;
      }

      set
      {
        if (url != value)
        {
          url = value;
        }
      }
    }

    /// <summary>
    /// No range check: negative values are stored as given.
    /// </summary>
    public long Length
    {
      get
      {
        return length;
      }

      set
      {
        if (length != value)
        {
          length = value;
        }
      }
    }

    public string Type
    {
      get
      {
        return type;
      }

      set
      {
        if (type != value)
        {
          type = value;
        }
      }
    }

    public string FilePath
    {
      get
      {
        return filePath;
      }

      set
      {
        if (filePath != value)
        {
          filePath = value;
        }
      }
    }

    public EMediaType DetailMediaType
    {
      get
      {
        return detailMediaType;
      }

      set
      {
        if (detailMediaType != value)
        {
          detailMediaType = value;
        }
      }
    }

    public string DetailMediaTypeString
    {
      get
      {
        return detailMediaTypeString;
      }

      set
      {
        if (detailMediaTypeString != value)
        {
          detailMediaTypeString = value;
        }
      }
    }

    public EMediaProperty DrmProperty
    {
      get
      {
        return drmProperty;
      }

      set
      {
        if (drmProperty != value)
        {
          drmProperty = value;
        }
      }
    }

    public int BitRate
    {
      get
      {
        return bitRate;
      }

      set
      {
        if (bitRate != value)
        {
          bitRate = value;
        }
      }
    }

    public int SamplingRate
    {
      get
      {
        return samplingRate;
      }

      set
      {
        if (samplingRate != value)
        {
          samplingRate = value;
        }
      }
    }

    public string AudioCodec
    {
      get
      {
        return audioCodec;
      }

      set
      {
        if (audioCodec != value)
        {
          audioCodec = value;
        }
      }
    }

    public string VideoCodec
    {
      get
      {
        return videoCodec;
      }

      set
      {
        if (videoCodec != value)
        {
          videoCodec = value;
        }
      }
    }

    public DateTime DownloadDate
    {
      get
      {
        return downloadDate;
      }

      set
      {
        // DateTime != compares ticks only, so a value with the same ticks but a different Kind is
        // not stored and the old Kind remains; LastPlayDate behaves the same.
        if (downloadDate != value)
        {
          downloadDate = value;
        }
      }
    }

    public DateTime LastPlayDate
    {
      get
      {
        return lastPlayDate;
      }

      set
      {
        if (lastPlayDate != value)
        {
          lastPlayDate = value;
        }
      }
    }
  }
}
