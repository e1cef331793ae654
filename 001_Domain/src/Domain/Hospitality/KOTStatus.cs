/*
 * Records the state of one kitchen order: order and staff ids, a KotStatus value, the transaction
 * status, timing strings, creation and send dates, and an active flag.
 */
using System;
using MelriVik.Mobile.POS.Core.Domain.Transactions;

namespace MelriVik.Mobile.POS.Core.Domain.Hospitality
{
    public class KOTStatus : Base.EntityBase, Base.IAggregateRoot
    {
        /// <summary>
        /// These values differ from the integer codes in KitchenStatus. Here Unknown is 7, Posted 8
        /// and Voided 9, where KitchenStatus uses 99, 7 and 8, so numbers cannot be converted one
        /// for one.
        /// </summary>
        public enum KotStatus
        {
            NotSent = 0,
            NASError = 1,
            KDSError = 2,
            Sent = 3,
            Started = 4,
            Finished = 5,
            Served = 6,
            Unknown = 7,
            Posted = 8,
            Voided = 9
        }

        /// <summary>
        /// Passes a null id to the id constructor, where the defaults are set.
        /// </summary>
        public KOTStatus() : this (null)
        {
        }

        public KOTStatus(string id) : base (id)
        {
            ActiveOrder = string.Empty;
            OrderId = string.Empty;
            StaffId = string.Empty;
            Status = KotStatus.Unknown;
            TransStatus = TransactionStatus.Unknown;
            ExpectedAfterMinutes = string.Empty;
            FinishedStations = string.Empty;
            // Creation date starts at DateTime.MinValue, while the nullable send date starts at
            // null.
            DateCreated = DateTime.MinValue;
            DateSent = null;
            ProductionTime = string.Empty;
            IsActive = false;
        }

        public string ActiveOrder { get; set; }
        public string OrderId { get; set; }
        public string StaffId { get; set; }
        public KotStatus Status { get; set; }
        public TransactionStatus TransStatus { get; set; }
        public string ExpectedAfterMinutes { get; set; }
        public string FinishedStations { get; set; }
        public DateTime DateCreated { get; set; }
        public DateTime? DateSent { get; set; }
        public string ProductionTime { get; set; }
        public bool IsActive { get; set; }
    }
}
