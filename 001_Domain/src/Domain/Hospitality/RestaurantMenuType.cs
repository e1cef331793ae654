/*
 * Holds one restaurant menu type: description, code on POS, and flags for clearing, selection and
 * the none type. Each is a field behind a plain property that starts empty or false. Clone returns
 * a memberwise copy, and the fields declared here are only strings and bools.
 */
namespace MelriVik.Mobile.POS.Core.Domain.Hospitality
{
    public class RestaurantMenuType : Base.EntityBase, Base.IAggregateRoot
    {
        string description;
        string codeOnPos;
        bool clearMenuType;
        bool selected;
        bool isMenuTypeNone;

        /// <summary>
        /// Passes a null id to the id constructor, where the defaults are set.
        /// </summary>
        public RestaurantMenuType()
            : this(null)
        {
        }

        public RestaurantMenuType(string id)
            : base(id)
        {
            description = string.Empty;
            codeOnPos = string.Empty;
            clearMenuType = false;
            selected = false;
            isMenuTypeNone = false;
        }

        public string Description
        {
            get { return description; }
            set { description = value; }
        }

        public string CodeOnPos
        {
            get { return codeOnPos; }
            set { codeOnPos = value; }
        }

        public bool ClearMenuType
        {
            get { return clearMenuType; }
            set { clearMenuType = value; }
        }

        public bool Selected
        {
            get { return selected; }
            set { selected = value; }
        }

        public bool IsMenuTypeNone
        {
            get { return isMenuTypeNone; }
            set { isMenuTypeNone = value; }
        }

        /// <summary>
        /// new hides the base Clone, so calls made through a base-type reference use the base
        /// version instead.
        /// </summary>
        public new RestaurantMenuType Clone()
        {
            return this.MemberwiseClone() as RestaurantMenuType;
        }
    }
}
