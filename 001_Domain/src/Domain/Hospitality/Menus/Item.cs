using MelriVik.Mobile.POS.Core.Domain.Base;

namespace MelriVik.Mobile.POS.Core.Domain.Hospitality.Menus
{
    /// <summary>
    /// The item a modifier or an ingredient of a menu stands for.
    /// </summary>
    public class Item : EntityBase
    {
        public string Description { get; set; }

        /// <summary>
        /// Description starts empty rather than null.
        /// </summary>
        public Item(string id)
            : base(id)
        {
            Description = string.Empty;
        }
    }
}
