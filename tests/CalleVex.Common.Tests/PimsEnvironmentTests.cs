using System;
using Xunit;

namespace CalleVex.Common.Tests
{
    public class PimsEnvironmentTests
    {
        // A widget remembers the file it last opened; the calendar shares its entry with the
        // scheduler.
        [Fact]
        public void LastOpenedFileIsRemembered()
        {
            string path = "C:\\calendar-" + Guid.NewGuid() + ".dat";
            PimsEnvironment calendar = new PimsEnvironment("Calendar");
            calendar._recentFilePath = path;
            PimsEnvironment.Save(calendar);

            PimsEnvironment loaded = PimsEnvironment.Load(new PimsEnvironment("Scheduler"));

            Assert.Equal(path, loaded._recentFilePath);
        }
    }
}
