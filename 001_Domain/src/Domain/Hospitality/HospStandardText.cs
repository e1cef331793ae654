/*
 * Holds a text entry for an order with a description, a selection flag and four kitchen-tracking
 * strings, all defaulting to empty or false. From these it works out whether the text still needs
 * sending to the kitchen.
 */
namespace MelriVik.Mobile.POS.Core.Domain.Hospitality
{
    public class HospStandardText : Base.EntityBase, Base.IAggregateRoot
    {
        public string ExternalIdRO { get; set; }
        public string ExternalLineNumberRO { get; set; }
        public string KitchenStatusRO { get; set; }
        public string KitchenStatusCodeRO { get; set; }

        string description;
        public string Description
        {
            get { return description; }
            set { description = value; }
        }

        bool selected;
        public bool Selected
        {
            get { return selected; }
            set { selected = value; }
        }

        public HospStandardText()
            : this(null)
        {
            description = string.Empty;
            selected = false;
            ExternalIdRO = string.Empty;
            ExternalLineNumberRO = string.Empty;
            KitchenStatusRO = string.Empty;
            KitchenStatusCodeRO = string.Empty;
        }
        public HospStandardText(string id)
            : base(id)
        {
            description = string.Empty;
            selected = false;
            ExternalIdRO = string.Empty;
            ExternalLineNumberRO = string.Empty;
            KitchenStatusRO = string.Empty;
            KitchenStatusCodeRO = string.Empty;
        }

        public bool ShouldPromptSendToKitchen
        {
            get
            {
                // Kitchen status "1" or "3" prompts a send whatever the selection is.
                if (KitchenStatus.ShouldPromptSendToKitchen(KitchenStatusRO))
                    return true;

                // With no status yet, the text prompts only when it is selected or already has an
                // external line number. A null status fails both checks and returns false.
                if (KitchenStatusRO == "")
                    if (Selected || ExternalLineNumberRO != "")
                        return true;

                return false;
            }
        }

        /// <summary>
        /// new hides the base Clone, so calls made through a base-type reference use the base
        /// version instead. The copy is shallow, but the fields declared here are only strings and
        /// a bool.
        /// </summary>
        public new HospStandardText Clone()
        {
            return this.MemberwiseClone() as HospStandardText;
        }
    }
}
