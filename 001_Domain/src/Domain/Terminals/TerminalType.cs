namespace MelriVik.Mobile.POS.Core.Domain.Terminals
{
    /// <summary>
    /// The values of <see cref="Terminal.TerminalType"/>, as the back office's terminal setup numbers them.
    /// </summary>
    public static class TerminalType
    {
        public const int POS = 0;
    }
}
