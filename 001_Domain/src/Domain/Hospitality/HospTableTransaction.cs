/*
 * Carries a table's transaction state: active order, split number, amounts, staff, time,
 * transaction status, an integer kitchen status and covers. Every field starts empty, zero or
 * unknown. IsSplitBillOffspringTransaction reads only SplitNumber to tell whether this transaction
 * was split off another bill.
 */
using System;
using MelriVik.Mobile.POS.Core.Domain.Transactions;

namespace MelriVik.Mobile.POS.Core.Domain.Hospitality
{
    public class HospTableTransaction : Base.EntityBase, Base.IAggregateRoot
    {
        public HospTableTransaction() : this (null)
        {
            ActiveOrder = string.Empty;
            SplitNumber = string.Empty;
            AmountGross = 0.0M;
            AmountIncomeExp = 0.0M;
            Payment = 0.0M;
            StaffId = string.Empty;
            // new TimeSpan() is a zero duration.
            TransTime = new TimeSpan();
            Status = TransactionStatus.Unknown;
            // CurrentKitchenStatus is an int, so it takes the integer code KitchenStatus.Unknown
            // (99), not one of the string codes.
            CurrentKitchenStatus = KitchenStatus.Unknown;
            NumberOfCovers = 0;
        }

        public HospTableTransaction(string id): base (id)
        {
            ActiveOrder = string.Empty;
            SplitNumber = string.Empty;
            AmountGross = 0.0M;
            AmountIncomeExp = 0.0M;
            Payment = 0.0M;
            StaffId = string.Empty;
            TransTime = new TimeSpan();
            Status = TransactionStatus.Unknown;
            CurrentKitchenStatus = KitchenStatus.Unknown;
            NumberOfCovers = 0;
        }

        public string ActiveOrder { get; set; }
        public string SplitNumber { get; set; }
        public decimal AmountGross { get; set; }
        public decimal AmountIncomeExp { get; set; }
        public decimal Payment { get; set; }
        public string StaffId { get; set; }
        public TimeSpan TransTime { get; set; }
        public TransactionStatus Status { get; set; }
        public int CurrentKitchenStatus { get; set; }
        public int NumberOfCovers { get; set; }

        public bool IsSplitBillOffspringTransaction
        {
            get
            {
                // Any split number other than null, empty or "0" marks an offspring. For example,
                // "2" gives true and "0" gives false.
                if ( !string.IsNullOrEmpty(this.SplitNumber) && SplitNumber != "0")
                    return true;

                return false;
            }
        }
    }
}
