using Kies.Plugin.AStore.Controllers.Utils;

namespace Kies.Plugin.AStore.Models
{
    public class Comment : AStoreModelBase
    {
        public string ID { get; set; }

        public string Name { get; set; }

        public string Date { get; set; }

        public string Content { get; set; }

        public string ButtonAuthYN { get; set; }
    }
}
