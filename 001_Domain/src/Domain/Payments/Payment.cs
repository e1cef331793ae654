/*
 * The fields shared by cash, card, currency and point payments. Because the class is abstract,
 * only a subtype can be created, and the amount carries its own currency as Money.
 */
using System;
using MelriVik.Mobile.POS.Core.Domain.Items;
using MelriVik.Mobile.POS.Core.Domain.TenderTypes;

namespace MelriVik.Mobile.POS.Core.Domain.Payments
{
    /// <summary>
    /// An amount paid with a tender type.
    /// </summary>
    public abstract class Payment
    {
        public Money Amount { get; set; }

        public TenderType TenderType { get; set; }

        public string StoreId { get; set; }

        public string TerminalId { get; set; }

        public string StaffId { get; set; }

        public DateTime DateTime { get; set; }
    }
}
