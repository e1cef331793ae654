namespace MelriVik.Mobile.POS.Core.Domain.Hints
{
    /// <summary>
    /// How many more times a staff member is shown a hint.
    /// </summary>
    public class Hint
    {
        public enum HintTypes
        {
            FirstTime = 0
        }

        public string StaffId { get; set; }

        public HintTypes HintType { get; set; }

        public int ShowCountLeft { get; set; }
    }
}
