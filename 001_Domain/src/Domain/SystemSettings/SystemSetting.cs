/*
 * A named setting whose id is its key and whose value is kept as a string.
 */
using MelriVik.Mobile.POS.Core.Domain.Base;

namespace MelriVik.Mobile.POS.Core.Domain.SystemSettings
{
    public class SystemSetting : EntityBase
    {
        public SystemSetting(string id)
            : base(id)
        {
        }

        public string Value { get; set; }
    }
}
