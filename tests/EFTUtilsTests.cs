using DordaVia.Infrastructure.ExternalAccessory.EFT;
using Xunit;

namespace Tests
{
    public class EFTUtilsTests : TestHome
    {
        [Fact]
        public void SequenceNumbersIncreaseAndPendingOnesAreKeptReturnedAndCleared()
        {
            int first = EFTUtils.SequenceNumberUtils.GetSequenceNumber();
            int second = EFTUtils.SequenceNumberUtils.GetSequenceNumber();
            Assert.Equal(1, first);
            Assert.Equal(2, second);

            EFTUtils.SequenceNumberUtils.AddSequenceNumberToPendingSequenceNumberList(first);
            EFTUtils.SequenceNumberUtils.AddSequenceNumberToPendingSequenceNumberList(second.ToString());
            EFTUtils.SequenceNumberUtils.AddSequenceNumberToPendingSequenceNumberList(first);
            Assert.Equal(new[] { 1, 2 }, EFTUtils.SequenceNumberUtils.GetPendingSequenceNumberList());

            EFTUtils.SequenceNumberUtils.RemoveSequenceNumberFromPendingSequenceNumberList("1");
            Assert.Equal(new[] { 2 }, EFTUtils.SequenceNumberUtils.GetPendingSequenceNumberList());

            EFTUtils.SequenceNumberUtils.ClearPendingSequenceNumberList();
            Assert.Empty(EFTUtils.SequenceNumberUtils.GetPendingSequenceNumberList());
        }
    }
}
