using System;

namespace MelriVik.Mobile.POS.Core.Domain.Hints
{
    /// <summary>
    /// Each hint is shown to a staff member <see cref="ShowCount"/> times, until the hints are cleared or reset.
    /// </summary>
    public class HintService : IHintService
    {
        public const int ShowCount = 1;

        private IHintRepository iHintRepository;

        public HintService(IHintRepository iHintRepository)
        {
            this.iHintRepository = iHintRepository;
        }

        public Hint GetHint(string staffId, Hint.HintTypes hintType)
        {
            return iHintRepository.GetHint(staffId, hintType)
                ?? new Hint { StaffId = staffId, HintType = hintType, ShowCountLeft = ShowCount };
        }

        /// <summary>
        /// Keeps the hint, counting one showing off it when <paramref name="shown"/>.
        /// </summary>
        public void SaveHint(Hint hint, bool shown)
        {
            if (shown && hint.ShowCountLeft > 0)
            {
                hint.ShowCountLeft--;
            }
            iHintRepository.SaveHint(hint);
        }

        /// <summary>
        /// The staff member is shown no more hints.
        /// </summary>
        public void ClearHints(string staffId)
        {
            foreach (Hint.HintTypes hintType in Enum.GetValues(typeof(Hint.HintTypes)))
            {
                iHintRepository.SaveHint(new Hint { StaffId = staffId, HintType = hintType, ShowCountLeft = 0 });
            }
        }

        /// <summary>
        /// The staff member is shown every hint again.
        /// </summary>
        public void ResetHints(string staffId)
        {
            iHintRepository.DeleteHints(staffId);
        }
    }
}
