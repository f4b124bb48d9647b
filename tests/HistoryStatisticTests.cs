/*
 * Checks the entry count text, which is empty until a count is set, and the remaining capacity,
 * here 5000 minus 1200.
 */
using Valbetra.Dornezo.Configurator.ViewModels;
using Xunit;

namespace Lordatix.Tests
{
    public class HistoryStatisticTests
    {
        [Fact]
        public void CountTextAndWhatIsLeft()
        {
            var statistic = new HistoryStatisticViewModel { MaxEntryCount = 5000 };

            Assert.Equal("", statistic.StrEntryCount);

            statistic.EntryCount = 1200;

            Assert.Equal("1200 of 5000", statistic.StrEntryCount);
            Assert.Equal(3800, statistic.LeaveMessases);
        }
    }
}
