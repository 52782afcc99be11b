using Xunit;
using TestSupport;

namespace OutlookPresenceGw.Tests
{
    public class SmokeTests
    {
        [Fact]
        public void StandInStarts()
        {
            using (var c = new CommunicatorStandIn())
            {
                Assert.Contains("5506", c.Lines[0] + string.Join(" ", c.Lines));
            }
        }
    }
}
