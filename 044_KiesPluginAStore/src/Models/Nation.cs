/*
 * Models the nation picker: Nation entries with an ID, name, URL and flag image path, grouped into
 * Continent entries and into ContinentList or NationList. ContinentList and NationList also carry
 * the current nation's ID.
 */
using System.Collections.Generic;

namespace Kies.Plugin.AStore.Models
{
    public class Nation : AStoreModelBase
    {
        private string imageUrl;

        public string NationID { get; set; }
        public string NationName { get; set; }
        public string NationUrl { get; set; }

        public string ImgUrl
        {
            get
            {
                // With a NationID that is not exactly empty, the getter rebuilds the path on every
                // read and overrides anything set, e.g. ID "XX" gives .../Images/Country/XX.png. A
                // null ID, as the parameterless constructor leaves it, also takes this branch and
                // yields .../Country/.png.
                if (NationID != string.Empty)
                {
                    imageUrl = string.Format("pack://application:,,,/AStorePlugin;component/Images/Country/{0}.png", NationID);
                    return imageUrl;
                }
                else
                {
                    // Only with an empty ID does a value given to the setter survive; if none was
                    // given, the generic nation image is filled in and kept.
                    if (string.IsNullOrEmpty(imageUrl))
                    {
                        imageUrl = "pack://application:,,,/AStorePlugin;component/Images/nation2.png";
                    }
                    return imageUrl;
                }
            }
            set { imageUrl = value; }
        }

        public Nation() {}

        public Nation(string nationID, string nationName, string nationUrl)
        {
            NationID = nationID;
            NationName = nationName;
            NationUrl = nationUrl;
        }
    }

    public class Continent : AStoreModelBase
    {
        public string ContinentName { get; set; }
        public IEnumerable<Nation> Nations { get; set; }

        public Continent() { }

        public Continent(string continentName, IEnumerable<Nation> nations)
        {
            ContinentName = continentName;
            Nations = nations;
        }
    }

    public class ContinentList : AStoreModelBase
    {
        public IEnumerable<Continent> Continents { get; set; }
        public string CurrentNationID { get; set; }
    }

    public class NationList : AStoreModelBase
    {
        public IEnumerable<Nation> Nations { get; set; }
        public string Region { get; set; }
        public string CurrentNationID { get; set; }

        public NationList() {}

        public NationList(IEnumerable<Nation> nations, string region)
        {
            Nations = nations;
            Region = region;
        }
    }
}
