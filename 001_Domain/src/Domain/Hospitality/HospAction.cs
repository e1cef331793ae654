/*
 * A hospitality action known by id, whose description starts empty, not null.
 */
namespace MelriVik.Mobile.POS.Core.Domain.Hospitality
{
    public class HospAction : Base.EntityBase
    {
        public HospAction(string id)
            : base(id)
        {
            Description = string.Empty;
        }

        public string Description { get; set; }
    }
}
