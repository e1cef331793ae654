/*
 * A dining table with caption, covers and seating capacity. Caption starts empty and both counts
 * start at 0; the parameterless constructor leaves the id null.
 */
namespace MelriVik.Mobile.POS.Core.Domain.Hospitality
{
    public class DiningTable : Base.EntityBase
    {
        public DiningTable()
            : this(null)
        {
        }

        public DiningTable(string id)
            : base(id)
        {
            Caption = string.Empty;
            NumberOfCovers = 0;
            SeatingCapacity = 0;
        }

        public string Caption { get; set; }
        public int NumberOfCovers { get; set; }
        public int SeatingCapacity { get; set; }
    }
}
