using Kies.Common.Util;
using Xunit;

namespace Kies.Common.Util.Tests
{
    public class ModeManagerTests
    {
        [Theory]
        [InlineData("SHV-E300S", "SKT")]
        [InlineData("SHV-E300K", "RENLENIX")]
        [InlineData("SHV-E300L", "LGT")]
        [InlineData("SHV-E300X", "")]
        [InlineData("SCH-W2013", "SKT")]
        [InlineData("GT-I9300000", "RENLENIX")]
        [InlineData("GT-I9500500", "RENLENIX")]
        [InlineData("GT-I9505000", "LGT")]
        [InlineData("GT-I9505ZKA", "")]
        public void OperatorComesFromTheModelName(string model, string expected)
        {
            Assert.Equal(expected, ModeManager.GetOperatorFromModelName(model));
        }

        [Theory]
        [InlineData(null)]
        [InlineData("GT-I")]
        [InlineData("GT-I93")]
        public void ShortOrMissingNamesGiveNoOperator(string model)
        {
            Assert.Equal("", ModeManager.GetOperatorFromModelName(model));
        }
    }
}
