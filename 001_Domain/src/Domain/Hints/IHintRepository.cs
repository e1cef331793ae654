namespace MelriVik.Mobile.POS.Core.Domain.Hints
{
    /// <summary>
    /// The hints kept for each staff member.
    /// </summary>
    public interface IHintRepository
    {
        /// <summary>
        /// The staff member's hint of the type, or null if none is kept.
        /// </summary>
        Hint GetHint(string staffId, Hint.HintTypes hintType);

        /// <summary>
        /// Keeps the hint, replacing the one kept for its staff member and type.
        /// </summary>
        void SaveHint(Hint hint);

        void DeleteHints(string staffId);
    }
}
