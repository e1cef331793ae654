using System;

namespace MelriVik.Mobile.POS.Core.Domain.Hospitality
{
    public class HospTableTransaction : Base.EntityBase, Base.IAggregateRoot
    {
        public enum KitchenStatus
        {
            NotSent = 0,
            NASError = 1,
            KDSError = 2,
            Sent = 3,
            Started = 4,
            Finished = 5,
            Served = 6,
            Posted = 7,
            Voided = 8,
            Unknown = 99
        }

        public enum TransactionStatus
        {
            Open = 0,
            BillPrintedNotServed = 1,
            PaidNotServed = 2,
            BillPrintedServed = 3,
            PaidServed = 4,
            Voided = 5,
            Unknown = 99
        }

        public HospTableTransaction() : this (null)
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
        public KitchenStatus CurrentKitchenStatus { get; set; }
        public int NumberOfCovers { get; set; }

        public bool IsSplitBillOffspringTransaction
        {
            get
            {
                if ( !string.IsNullOrEmpty(this.SplitNumber) && SplitNumber != "0")
                    return true;

                return false;
            }
        }
    }
}
