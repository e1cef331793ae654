/*
 * Stores the settings of one hospitality type as fields behind plain get/set properties. These are
 * sort sequence, cover request, guest limit per table, menu-type and printing options, behaviour
 * when covers exceed capacity or items change after bill printing, set descriptions, action and
 * color set ids, and the dining tables in it. Nothing is validated or derived, and every property
 * reads or writes its field directly.
 */
using System.Collections.Generic;

namespace MelriVik.Mobile.POS.Core.Domain.Hospitality
{
    public class HospType : Base.EntityBase, Base.IAggregateRoot
    {
        /// <summary>
        /// Sort position, starting at 0.
        /// </summary>
        int sequence;
        bool requestCover;
        /// <summary>
        /// Starts at 0 and is exposed through the singular-named MaxGuestPerTable property.
        /// </summary>
        int maxGuestsPerTable;
        bool useDefaultMenuType;
        DisplayMenuTypePrintingOnSave displayMenuTypePrintingOnSave;
        /// <summary>
        /// This field and the next are not set in the constructor, so they start at their enum's
        /// zero value.
        /// </summary>
        CoverExceedsCapacity coverExceedsCapacity;
        ChangeItemsAfterBillPrinting changeItemsAfterBillPrinting;
        string description;
        string guiStatusSetDescription;
        string statusActionSetDescription;
        string actionSetId;
        string colorSetId;
        /// <summary>
        /// Created empty in the constructor so callers can add tables at once; the setter can still
        /// replace it with another list or null.
        /// </summary>
        List<DiningTable> diningTables;

        /// <summary>
        /// Passes a null id to the id constructor, where all defaults are set.
        /// </summary>
        public HospType() : this(null)
        {

        }
        public HospType(string id) : base (id)
        {
            sequence = 0;
            requestCover = false;
            maxGuestsPerTable = 0;
            useDefaultMenuType = false;
            // Printing on save starts at Never.
            displayMenuTypePrintingOnSave = DisplayMenuTypePrintingOnSave.Never;
            description = string.Empty;
            guiStatusSetDescription = string.Empty;
            statusActionSetDescription = string.Empty;
            actionSetId = string.Empty;
            colorSetId = string.Empty;
            diningTables = new List<DiningTable>();
        }

        public string Description
        {
            get
            {
                return description;
            }
            set
            {
                description = value;
            }
        }

        public int Sequence
        {
            get
            {
                return sequence;
            }
            set
            {
                sequence = value;
            }
        }

        public bool RequestCover
        {
            get
            {
                return requestCover;
            }
            set
            {
                requestCover = value;
            }
        }

        public int MaxGuestPerTable
        {
            get
            {
                return maxGuestsPerTable;
            }
            set
            {
                maxGuestsPerTable = value;
            }
        }

        public bool UseDefaultMenuType
        {
            get
            {
                return this.useDefaultMenuType;
            }
            set
            {
                this.useDefaultMenuType = value;
            }
        }

        public DisplayMenuTypePrintingOnSave DisplayMenuTypePrintingOnSave
        {
            get
            {
                return this.displayMenuTypePrintingOnSave;
            }
            set
            {
                this.displayMenuTypePrintingOnSave = value;
            }
        }

        public CoverExceedsCapacity CoverExceedsCapacity
        {
            get
            {
                return this.coverExceedsCapacity;
            }
            set
            {
                this.coverExceedsCapacity = value;
            }
        }

        public ChangeItemsAfterBillPrinting ChangeItemAfterBillPrinting
        {
            get
            {
                return this.changeItemsAfterBillPrinting;
            }
            set
            {
                this.changeItemsAfterBillPrinting = value;
            }
        }

        public string GuiStatusSetDescription
        {
            get
            {
                return this.guiStatusSetDescription;
            }
            set
            {
                this.guiStatusSetDescription = value;
            }
        }

        public string StatusActionSetDescription
        {
            get
            {
                return this.statusActionSetDescription;
            }
            set
            {
                this.statusActionSetDescription = value;
            }
        }

        public string ActionSetId
        {
            get
            {
                return this.actionSetId;
            }
            set
            {
                this.actionSetId = value;
            }
        }

        public string ColorSetId
        {
            get
            {
                return this.colorSetId;
            }
            set
            {
                this.colorSetId = value;
            }
        }

        /// <summary>
        /// Returns the live list rather than a copy, so callers' additions and removals change this
        /// type's tables.
        /// </summary>
        public List<DiningTable> DiningTables
        {
            get
            {
                return this.diningTables;
            }
            set
            {
                this.diningTables = value;
            }
        }

    }
}
