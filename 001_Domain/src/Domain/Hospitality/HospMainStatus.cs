/*
 * A hospitality main status with its description, bill-printed, paid and ready-for-serving flags
 * and the actions it offers. The repository looks it up by action set and status number.
 */
using System.Collections.Generic;

namespace MelriVik.Mobile.POS.Core.Domain.Hospitality
{
    public class HospMainStatus : Base.EntityBase
    {
        public HospMainStatus(string id)
            : base(id)
        {
            Description = string.Empty;
            Actions = new List<HospAction>();
        }

        public string Description { get; set; }
        public bool BillPrinted { get; set; }
        public bool OrderPaid { get; set; }
        public bool ReadyForServing { get; set; }
        /// <summary>
        /// Starts as an empty list, so callers can enumerate it without a null check.
        /// </summary>
        public List<HospAction> Actions { get; set; }
    }
}
