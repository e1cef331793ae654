using MelriVik.Mobile.POS.Core.Domain.Base;

namespace MelriVik.Mobile.POS.Core.Domain.TenderTypes
{
    /// <summary>
    /// A way of paying, as a store accepts it.
    /// </summary>
    public class TenderType : EntityBase
    {
        public TenderType(string id)
            : base(id)
        {
        }

        public string Name { get; set; }

        public TenderTypeFunction Function { get; set; }

        /// <summary>
        /// Change above this amount is given in <see cref="AboveMinimumChangeTenderType"/>, below it in <see cref="ChangeTenderType"/>.
        /// </summary>
        public decimal MinimumChangeAmount { get; set; }

        public TenderType ChangeTenderType { get; set; }

        public TenderType AboveMinimumChangeTenderType { get; set; }

        public bool AllowVoiding { get; set; }

        public bool AllowOverTendering { get; set; }

        public decimal MaximumOverTenderAmount { get; set; }

        public bool AllowUnderTendering { get; set; }

        public bool ReturnAllowed { get; set; }

        public bool ValidOnMobilePOS { get; set; }

        public bool ForeignCurrency { get; set; }
    }
}
