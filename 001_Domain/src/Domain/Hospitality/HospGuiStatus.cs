namespace MelriVik.Mobile.POS.Core.Domain.Hospitality
{
    public class HospGuiStatus : Base.EntityBase
    {
        /// <summary>
        /// Gui status number of a dining table, as the colour set lines number them.
        /// </summary>
        public enum GuiStatusDescription
        {
            /// <summary>
            /// Numbering starts at 1, so a value of 0 names no member.
            /// </summary>
            Free = 1,
            Seated = 2,
            BillPrinted = 3,
            ToBeCleaned = 4
        }

        /// <summary>
        /// Description is left at its default of 0, which names no member until it is set.
        /// </summary>
        public HospGuiStatus(string id)
            : base(id)
        {
        }

        public int BackColor { get; set; }
        public int BorderColor { get; set; }
        public int FontColor { get; set; }
        public GuiStatusDescription Description { get; set; }
    }
}
