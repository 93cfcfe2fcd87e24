using System.IO;
using CalleVex.Common.MMSParser;
using Xunit;

namespace CalleVex.Common.Tests
{
    public class MMSDocTests
    {
        // A received .mms file is read as MessageItem.LoadFromFile reads it (that class holds WPF
        // brushes, which Mono can't load), and a new message is made as its SaveToFile makes one: the
        // MMS engine holds no message content, so the load answers failure and the message has no
        // subject, items or pages; the new message is created, and saving it answers failure.
        [Fact]
        public void MmsFileAndNewMessageEndInTheirOwnResults()
        {
            string path = Path.GetTempFileName();
            try
            {
                using (MMSDoc doc = new MMSDoc())
                {
                    Assert.NotEqual(0, doc.Load(path));
                    Assert.Equal("", doc.getSubject());
                    Assert.Equal(0, doc.getItemCount());
                    SMILDoc smil = default(SMILDoc);
                    Assert.False(doc.getSmilInfo(ref smil));
                }
                using (MMSDoc doc = new MMSDoc())
                {
                    Assert.Equal(0, doc.Create());
                    Assert.NotEqual(0, doc.Save(path + ".mms"));
                }
            }
            finally
            {
                File.Delete(path);
            }
        }
    }
}
