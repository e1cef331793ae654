namespace MelriVik.Mobile.POS.Core.Domain.TenderTypes
{
    public class TenderTypeService : ITenderTypeService
    {
        private ITenderTypeRepository iTenderTypeRepository;

        public TenderTypeService(ITenderTypeRepository iTenderTypeRepository)
        {
            this.iTenderTypeRepository = iTenderTypeRepository;
        }

        public TenderType GetTenderById(string tenderId, string storeId)
        {
            return iTenderTypeRepository.GetTenderById(tenderId, storeId);
        }

        /// <summary>
        /// The store's tender type in local currency with the function the name stands for: cash, card, or points (PAYMENT).
        /// </summary>
        public TenderType GetTenderTypeByName(TenderTypeName name, string storeId)
        {
            TenderTypeFunction function;
            switch (name)
            {
                case TenderTypeName.CASH:
                    function = TenderTypeFunction.Cash;
                    break;
                case TenderTypeName.CARD:
                    function = TenderTypeFunction.Card;
                    break;
                default:
                    function = TenderTypeFunction.Pointcard;
                    break;
            }

            return iTenderTypeRepository.GetTenderType(function, false, storeId);
        }

        /// <summary>
        /// The store's tender type for payments in the currency.
        /// </summary>
        public TenderType GetTenderTypeByCurrencyCode(string currencyCode, string storeId)
        {
            return iTenderTypeRepository.GetTenderById(iTenderTypeRepository.GetTenderTypeIdByCurrencyCode(currencyCode, storeId), storeId);
        }
    }
}
