using System.Collections.ObjectModel;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using System.Xml;
using Kies.Interface.Multimedia.Podcast;
using Xunit;

namespace Kies.Common.DeviceService.Tests
{
    public class PodcastSyncTests
    {
        // An episode sent again to the phone, whose podcast file already holds its post: the
        // merge (the device helper finds the file, so it is given here) updates that post with
        // the episode's fields and adds no second post.
        [Fact]
        public void SentEpisodeUpdatesItsPostInThePhoneFile()
        {
            string xmlPath = Path.GetTempFileName();
            File.WriteAllText(xmlPath, "<channel><Title>Show</Title><Post><Title>Old</Title><Guid>g1</Guid></Post></channel>");
            var episode = new PodcastEpisode { Title = "New", Guid = "g1" };
            episode.Media.FilePath = "a.mp3";
            var channel = new PodcastChannel { Title = "Show", ChannelItemCollection = new ObservableCollection<PodcastEpisode> { episode } };

            typeof(PodcastManagement).GetMethod("GetPodcastXmlMergeFileFromService", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(FormatterServices.GetUninitializedObject(typeof(PodcastManagement)), new object[] { xmlPath, new[] { "a.mp3" }, channel });

            var doc = new XmlDocument();
            doc.Load(xmlPath);
            File.Delete(xmlPath);
            XmlNodeList posts = doc.SelectNodes("/channel/Post");
            Assert.Equal(1, posts.Count);
            Assert.Equal("New", posts[0]["Title"].InnerText);
        }
    }
}
