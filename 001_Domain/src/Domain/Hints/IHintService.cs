/*
 * The contract for reading, counting down, clearing and resetting a staff member's hints.
 */
namespace MelriVik.Mobile.POS.Core.Domain.Hints
{
    public interface IHintService
    {
        Hint GetHint(string staffId, Hint.HintTypes hintType);
        void SaveHint(Hint hint, bool shown);
        void ClearHints(string staffId);
        void ResetHints(string staffId);
    }
}
