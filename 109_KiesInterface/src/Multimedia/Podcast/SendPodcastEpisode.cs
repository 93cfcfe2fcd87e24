/*
 * Serializable data for one podcast episode. SendPodcastChannel holds a list of these, and its
 * TryClone copies the list but shares the episode objects.
 */
using System;

namespace Kies.Interface.Multimedia.Podcast
{
  [Serializable]
  public class SendPodcastEpisode
  {
    public string Title { get; set; }
    public string SubTitle { get; set; }
    public string Author { get; set; }
    public string Description { get; set; }
    public string Summary { get; set; }
    public DateTime PublishDate { get; set; }
    public string EnclosureUrl { get; set; }
    public string EnclosureType { get; set; }
    public TimeSpan Duration { get; set; }
  }
}
