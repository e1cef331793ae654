using System.Collections.Generic;
using System.Linq;
using MelriVik.Mobile.POS.Core.Domain.Transactions;

namespace MelriVik.Mobile.POS.Core.Domain.Hospitality
{
    /// <summary>
    /// Covers and seats of a hospitality transaction. Seat 0 is the table itself, seats 1 to the number of covers
    /// are the guests; each sale line belongs to one seat.
    /// </summary>
    public class CoverSeatUtility
    {
        /// <summary>
        /// The list is held by reference, so OccupiedSeats reflects lines added to it later.
        /// </summary>
        private readonly List<SaleLine> saleLines;

        /// <summary>
        /// saleLines must not be null, because OccupiedSeats reads it on every call.
        /// </summary>
        public CoverSeatUtility(int numberOfCovers, int maxSeatingCapacity, List<SaleLine> saleLines)
        {
            NumberOfCovers = numberOfCovers;
            MaxSeatingCapacity = maxSeatingCapacity;
            this.saleLines = saleLines;
        }

        public int NumberOfCovers { get; private set; }
        public int MaxSeatingCapacity { get; private set; }

        /// <summary>
        /// True when there are more covers than the table seats (a capacity of 0 sets no limit)
        /// </summary>
        public bool CoversExceedCapacity
        {
            get { return MaxSeatingCapacity > 0 && NumberOfCovers > MaxSeatingCapacity; }
        }

        /// <summary>
        /// The seats that hold sale lines, in seat order; the sections of the transaction as it is shown
        /// </summary>
        public List<int> OccupiedSeats
        {
            // Distinct before OrderBy gives each seat once; lines on seats 2, 0, 2 give 0, 2. No
            // lines give an empty list.
            get { return saleLines.Select(x => x.SeatId).Distinct().OrderBy(x => x).ToList(); }
        }
    }
}
