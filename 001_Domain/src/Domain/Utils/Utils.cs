namespace MelriVik.Mobile.POS.Core.Domain.Utils
{
    public static class Utils
    {
        public static class DecimalUtils
        {
            /// <summary>
            /// How amounts are formatted for display.
            /// </summary>
            public enum DecimalFormat
            {
                Undefined = 0,
                Regular = 1
            }
        }
    }
}
