#pragma warning disable 1591
namespace Presentation {

	[System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Android.Build.Tasks", "1.0.0.0")]
	public partial class Resource {

		public partial class String {
			
			// aapt resource value: 0x7f0b0081
			public const int Add = 2131427457;

			// aapt resource value: 0x7f0b0073
			public const int ApplicationName = 2131427443;

			// aapt resource value: 0x7f0b0075
			public const int ApplicationTitle = 2131427445;

			// aapt resource value: 0x7f0b014d
			public const int BaseModelContactSearchError = 2131427661;

			// aapt resource value: 0x7f0b015b
			public const int BaseModelCustomerSearchError = 2131427675;

			// aapt resource value: 0x7f0b014e
			public const int BaseModelEmailReceiptError = 2131427662;

			// aapt resource value: 0x7f0b014f
			public const int BaseModelGenericError = 2131427663;

			// aapt resource value: 0x7f0b015f
			public const int BaseModelGetExceptionsError = 2131427679;

			// aapt resource value: 0x7f0b0160
			public const int BaseModelGetItemByBarcodeError = 2131427680;

			// aapt resource value: 0x7f0b0150
			public const int BaseModelGetItemImageError = 2131427664;

			// aapt resource value: 0x7f0b0151
			public const int BaseModelGetItemPriceError = 2131427665;

			// aapt resource value: 0x7f0b0161
			public const int BaseModelGetItemsByItemSearchError = 2131427681;

			// aapt resource value: 0x7f0b0162
			public const int BaseModelGetItemsError = 2131427682;

			// aapt resource value: 0x7f0b0152
			public const int BaseModelGetItemsInStockError = 2131427666;

			// aapt resource value: 0x7f0b0153
			public const int BaseModelGetLoyaltyContactError = 2131427667;

			// aapt resource value: 0x7f0b0163
			public const int BaseModelGetPLUMenuItemsError = 2131427683;

			// aapt resource value: 0x7f0b0156
			public const int BaseModelGetSavedTransactionError = 2131427670;

			// aapt resource value: 0x7f0b0164
			public const int BaseModelGetTaxSetupError = 2131427684;

			// aapt resource value: 0x7f0b015e
			public const int BaseModelGetTenderError = 2131427678;

			// aapt resource value: 0x7f0b015d
			public const int BaseModelGetTerminalOrStoreError = 2131427677;

			// aapt resource value: 0x7f0b015c
			public const int BaseModelLoginUserError = 2131427676;

			// aapt resource value: 0x7f0b014b
			public const int BaseModelNetworkCommunicationError = 2131427659;

			// aapt resource value: 0x7f0b014a
			public const int BaseModelOvertenderingExceedsAllowedLimitError = 2131427658;

			// aapt resource value: 0x7f0b0149
			public const int BaseModelOvertenderingNotAllowedError = 2131427657;

			// aapt resource value: 0x7f0b0154
			public const int BaseModelPostTransactionError = 2131427668;

			// aapt resource value: 0x7f0b0155
			public const int BaseModelPrintReceiptError = 2131427669;

			// aapt resource value: 0x7f0b0157
			public const int BaseModelRegistrationError = 2131427671;

			// aapt resource value: 0x7f0b0158
			public const int BaseModelSuspendTransactionError = 2131427672;

			// aapt resource value: 0x7f0b014c
			public const int BaseModelSuspendedTransactionNotFoundError = 2131427660;

			// aapt resource value: 0x7f0b0159
			public const int BaseModelTransactionCalcError = 2131427673;

			// aapt resource value: 0x7f0b015a
			public const int BaseModelTransactionSearchError = 2131427674;

			// aapt resource value: 0x7f0b0148
			public const int BaseModelUndertenderingNotAllowedError = 2131427656;

			// aapt resource value: 0x7f0b007b
			public const int Cancel = 2131427451;

			// aapt resource value: 0x7f0b013c
			public const int CashBackCashBack = 2131427644;

			// aapt resource value: 0x7f0b00ff
			public const int CustomerClearFromTransaction = 2131427583;

			// aapt resource value: 0x7f0b0181
			public const int CustomerModelLoadingCustomers = 2131427713;

			// aapt resource value: 0x7f0b0182
			public const int CustomerModelSearchingCustomers = 2131427714;

			// aapt resource value: 0x7f0b00fd
			public const int CustomerSearchCustomerId = 2131427581;

			// aapt resource value: 0x7f0b00fb
			public const int CustomerSearchEmail = 2131427579;

			// aapt resource value: 0x7f0b00fc
			public const int CustomerSearchName = 2131427580;

			// aapt resource value: 0x7f0b00fa
			public const int CustomerSearchPhone = 2131427578;

			// aapt resource value: 0x7f0b00f9
			public const int CustomerSearchTitle = 2131427577;

			// aapt resource value: 0x7f0b00fe
			public const int CustomerTitle = 2131427582;

			// aapt resource value: 0x7f0b007c
			public const int Done = 2131427452;

			// aapt resource value: 0x7f0b0080
			public const int Error = 2131427456;

			// aapt resource value: 0x7f0b00b2
			public const int ErrorLogSaved = 2131427506;

			// aapt resource value: 0x7f0b0072
			public const int Hello = 2131427442;

			// aapt resource value: 0x7f0b0074
			public const int HockeyAppId = 2131427444;

			// aapt resource value: 0x7f0b0078
			public const int Item = 2131427448;

			// aapt resource value: 0x7f0b00ad
			public const int LoginBarcode = 2131427501;

			// aapt resource value: 0x7f0b009b
			public const int LoginCheckingDB = 2131427483;

			// aapt resource value: 0x7f0b009f
			public const int LoginCurrency = 2131427487;

			// aapt resource value: 0x7f0b00a0
			public const int LoginCustomer = 2131427488;

			// aapt resource value: 0x7f0b00a1
			public const int LoginDiscount = 2131427489;

			// aapt resource value: 0x7f0b00ab
			public const int LoginExtendedVariantValue = 2131427499;

			// aapt resource value: 0x7f0b00ae
			public const int LoginItem = 2131427502;

			// aapt resource value: 0x7f0b00a2
			public const int LoginItemCategory = 2131427490;

			// aapt resource value: 0x7f0b00ac
			public const int LoginItemVariantRegistration = 2131427500;

			// aapt resource value: 0x7f0b009a
			public const int LoginLicenceInvalid = 2131427482;

			// aapt resource value: 0x7f0b0099
			public const int LoginLicenceOnAnotherDevice = 2131427481;

			// aapt resource value: 0x7f0b0097
			public const int LoginLicenceValidFor = 2131427479;

			// aapt resource value: 0x7f0b0095
			public const int LoginLogin = 2131427477;

			// aapt resource value: 0x7f0b0094
			public const int LoginPassword = 2131427476;

			// aapt resource value: 0x7f0b00aa
			public const int LoginPlu = 2131427498;

			// aapt resource value: 0x7f0b00af
			public const int LoginPrice = 2131427503;

			// aapt resource value: 0x7f0b00a3
			public const int LoginProductGroup = 2131427491;

			// aapt resource value: 0x7f0b009d
			public const int LoginReplicationError = 2131427485;

			// aapt resource value: 0x7f0b00a4
			public const int LoginStaff = 2131427492;

			// aapt resource value: 0x7f0b00a5
			public const int LoginStore = 2131427493;

			// aapt resource value: 0x7f0b00a6
			public const int LoginStoreTenderType = 2131427494;

			// aapt resource value: 0x7f0b009c
			public const int LoginStoreTerminalMismatch = 2131427484;

			// aapt resource value: 0x7f0b009e
			public const int LoginSynchronizing = 2131427486;

			// aapt resource value: 0x7f0b00b0
			public const int LoginSystemSettings = 2131427504;

			// aapt resource value: 0x7f0b00a7
			public const int LoginTaxSetup = 2131427495;

			// aapt resource value: 0x7f0b00a8
			public const int LoginTenderType = 2131427496;

			// aapt resource value: 0x7f0b00b1
			public const int LoginTerminal = 2131427505;

			// aapt resource value: 0x7f0b0098
			public const int LoginTrialLicenceExpired = 2131427480;

			// aapt resource value: 0x7f0b00a9
			public const int LoginUnitOfMeasure = 2131427497;

			// aapt resource value: 0x7f0b0093
			public const int LoginUsername = 2131427475;

			// aapt resource value: 0x7f0b0096
			public const int LoginVerifyingLicense = 2131427478;

			// aapt resource value: 0x7f0b010a
			public const int LoyaltyContactAddToTransaction = 2131427594;

			// aapt resource value: 0x7f0b0106
			public const int LoyaltyContactClubOffers = 2131427590;

			// aapt resource value: 0x7f0b0101
			public const int LoyaltyContactContact = 2131427585;

			// aapt resource value: 0x7f0b0104
			public const int LoyaltyContactCoupons = 2131427588;

			// aapt resource value: 0x7f0b0111
			public const int LoyaltyContactCreateConfirmPassword = 2131427601;

			// aapt resource value: 0x7f0b0114
			public const int LoyaltyContactCreateCreatingContact = 2131427604;

			// aapt resource value: 0x7f0b010f
			public const int LoyaltyContactCreateEmail = 2131427599;

			// aapt resource value: 0x7f0b0116
			public const int LoyaltyContactCreateEmailEmpty = 2131427606;

			// aapt resource value: 0x7f0b0113
			public const int LoyaltyContactCreateFirstName = 2131427603;

			// aapt resource value: 0x7f0b0119
			public const int LoyaltyContactCreateFirstNameEmpty = 2131427609;

			// aapt resource value: 0x7f0b0110
			public const int LoyaltyContactCreatePassword = 2131427600;

			// aapt resource value: 0x7f0b0117
			public const int LoyaltyContactCreatePasswordEmpty = 2131427607;

			// aapt resource value: 0x7f0b0118
			public const int LoyaltyContactCreatePasswordMustMatch = 2131427608;

			// aapt resource value: 0x7f0b0112
			public const int LoyaltyContactCreatePasswordPolicy = 2131427602;

			// aapt resource value: 0x7f0b010d
			public const int LoyaltyContactCreateTitle = 2131427597;

			// aapt resource value: 0x7f0b010e
			public const int LoyaltyContactCreateUsername = 2131427598;

			// aapt resource value: 0x7f0b0115
			public const int LoyaltyContactCreateUsernameEmpty = 2131427605;

			// aapt resource value: 0x7f0b0108
			public const int LoyaltyContactGeneralOffers = 2131427592;

			// aapt resource value: 0x7f0b0109
			public const int LoyaltyContactGeneralPoints = 2131427593;

			// aapt resource value: 0x7f0b010c
			public const int LoyaltyContactLoadingTransaction = 2131427596;

			// aapt resource value: 0x7f0b0107
			public const int LoyaltyContactMemberOffers = 2131427591;

			// aapt resource value: 0x7f0b017f
			public const int LoyaltyContactModelLoadingLoyaltyContact = 2131427711;

			// aapt resource value: 0x7f0b0180
			public const int LoyaltyContactModelSearchingLoyaltyContacts = 2131427712;

			// aapt resource value: 0x7f0b0102
			public const int LoyaltyContactOffersAndCoupons = 2131427586;

			// aapt resource value: 0x7f0b0105
			public const int LoyaltyContactPointOffers = 2131427589;

			// aapt resource value: 0x7f0b010b
			public const int LoyaltyContactRemoveFromTransaction = 2131427595;

			// aapt resource value: 0x7f0b011e
			public const int LoyaltyContactSearchCardId = 2131427614;

			// aapt resource value: 0x7f0b011c
			public const int LoyaltyContactSearchEmail = 2131427612;

			// aapt resource value: 0x7f0b011d
			public const int LoyaltyContactSearchName = 2131427613;

			// aapt resource value: 0x7f0b011b
			public const int LoyaltyContactSearchPhone = 2131427611;

			// aapt resource value: 0x7f0b011a
			public const int LoyaltyContactSearchTitle = 2131427610;

			// aapt resource value: 0x7f0b0100
			public const int LoyaltyContactTitle = 2131427584;

			// aapt resource value: 0x7f0b0103
			public const int LoyaltyContactTransactions = 2131427587;

			// aapt resource value: 0x7f0b00f8
			public const int LoyaltyOrCustomerFindCustomer = 2131427576;

			// aapt resource value: 0x7f0b00f7
			public const int LoyaltyOrCustomerFindLoyaltyContact = 2131427575;

			// aapt resource value: 0x7f0b0122
			public const int LoyaltyTransactionDetailItemDiscount = 2131427618;

			// aapt resource value: 0x7f0b0120
			public const int LoyaltyTransactionDetailItemQty = 2131427616;

			// aapt resource value: 0x7f0b011f
			public const int LoyaltyTransactionDetailItemTitle = 2131427615;

			// aapt resource value: 0x7f0b0121
			public const int LoyaltyTransactionDetailItemTotal = 2131427617;

			// aapt resource value: 0x7f0b0126
			public const int LoyaltyTransactionDetailTotalItemDiscount = 2131427622;

			// aapt resource value: 0x7f0b0125
			public const int LoyaltyTransactionDetailTotalItemTotal = 2131427621;

			// aapt resource value: 0x7f0b0123
			public const int LoyaltyTransactionDetailTotalItemTotalWithoughVat = 2131427619;

			// aapt resource value: 0x7f0b0127
			public const int LoyaltyTransactionDetailTotalItemUnknownTenderType = 2131427623;

			// aapt resource value: 0x7f0b0124
			public const int LoyaltyTransactionDetailTotalItemVat = 2131427620;

			// aapt resource value: 0x7f0b0144
			public const int MenuCreateLoyaltyContact = 2131427652;

			// aapt resource value: 0x7f0b0142
			public const int MenuCustomer = 2131427650;

			// aapt resource value: 0x7f0b0140
			public const int MenuErrorLog = 2131427648;

			// aapt resource value: 0x7f0b0143
			public const int MenuPluMenu = 2131427651;

			// aapt resource value: 0x7f0b0146
			public const int MenuSaveErrorLog = 2131427654;

			// aapt resource value: 0x7f0b013f
			public const int MenuScan = 2131427647;

			// aapt resource value: 0x7f0b0141
			public const int MenuSearch = 2131427649;

			// aapt resource value: 0x7f0b0145
			public const int MenuSendErrorLog = 2131427653;

			// aapt resource value: 0x7f0b0147
			public const int MenuSendFeedback = 2131427655;

			// aapt resource value: 0x7f0b007f
			public const int No = 2131427455;

			// aapt resource value: 0x7f0b007a
			public const int Ok = 2131427450;

			// aapt resource value: 0x7f0b0084
			public const int OpenInventory = 2131427460;

			// aapt resource value: 0x7f0b0079
			public const int Payment = 2131427449;

			// aapt resource value: 0x7f0b012e
			public const int PaymentAuthenticatingPayment = 2131427630;

			// aapt resource value: 0x7f0b012c
			public const int PaymentBalance = 2131427628;

			// aapt resource value: 0x7f0b0129
			public const int PaymentDiscount = 2131427625;

			// aapt resource value: 0x7f0b0136
			public const int PaymentDontSent = 2131427638;

			// aapt resource value: 0x7f0b0138
			public const int PaymentEmailReceiptPromptMessage = 2131427640;

			// aapt resource value: 0x7f0b0137
			public const int PaymentEmailReceiptPromptTitle = 2131427639;

			// aapt resource value: 0x7f0b0139
			public const int PaymentEmailReceiptTryAgain = 2131427641;

			// aapt resource value: 0x7f0b012d
			public const int PaymentEnterAmount = 2131427629;

			// aapt resource value: 0x7f0b0131
			public const int PaymentPayCard = 2131427633;

			// aapt resource value: 0x7f0b012f
			public const int PaymentPayCash = 2131427631;

			// aapt resource value: 0x7f0b0130
			public const int PaymentPayPoints = 2131427632;

			// aapt resource value: 0x7f0b012b
			public const int PaymentPayment = 2131427627;

			// aapt resource value: 0x7f0b0134
			public const int PaymentPrintReceiptPromptMessage = 2131427636;

			// aapt resource value: 0x7f0b0133
			public const int PaymentPrintReceiptPromptTitle = 2131427635;

			// aapt resource value: 0x7f0b0135
			public const int PaymentPrintReceiptTryAgain = 2131427637;

			// aapt resource value: 0x7f0b0132
			public const int PaymentSendToRefister = 2131427634;

			// aapt resource value: 0x7f0b0128
			public const int PaymentSubtotal = 2131427624;

			// aapt resource value: 0x7f0b012a
			public const int PaymentTax = 2131427626;

			// aapt resource value: 0x7f0b00d4
			public const int PluMenuTitle = 2131427540;

			// aapt resource value: 0x7f0b00e8
			public const int PosTotalApprox = 2131427560;

			// aapt resource value: 0x7f0b00e6
			public const int PosTotalDiscount = 2131427558;

			// aapt resource value: 0x7f0b00e5
			public const int PosTotalItems = 2131427557;

			// aapt resource value: 0x7f0b00e7
			public const int PosTotalTax = 2131427559;

			// aapt resource value: 0x7f0b007d
			public const int QtyN = 2131427453;

			// aapt resource value: 0x7f0b0082
			public const int Remove = 2131427458;

			// aapt resource value: 0x7f0b00cf
			public const int RetailHomeLogoff = 2131427535;

			// aapt resource value: 0x7f0b00cd
			public const int RetailHomeRecallTransaction = 2131427533;

			// aapt resource value: 0x7f0b00ce
			public const int RetailHomeReturnItems = 2131427534;

			// aapt resource value: 0x7f0b00cb
			public const int RetailHomeSale = 2131427531;

			// aapt resource value: 0x7f0b00cc
			public const int RetailHomeScanLookup = 2131427532;

			// aapt resource value: 0x7f0b00eb
			public const int RetailItemDetailDiscount = 2131427563;

			// aapt resource value: 0x7f0b00f6
			public const int RetailItemDetailEnterDiscountAmount = 2131427574;

			// aapt resource value: 0x7f0b00f5
			public const int RetailItemDetailEnterDiscountPercentige = 2131427573;

			// aapt resource value: 0x7f0b00f2
			public const int RetailItemDetailEnterNewPrice = 2131427570;

			// aapt resource value: 0x7f0b00f0
			public const int RetailItemDetailEnterNewQty = 2131427568;

			// aapt resource value: 0x7f0b00f4
			public const int RetailItemDetailLineDiscountAmount = 2131427572;

			// aapt resource value: 0x7f0b00f3
			public const int RetailItemDetailLineDiscountPercentige = 2131427571;

			// aapt resource value: 0x7f0b00ee
			public const int RetailItemDetailOutOfStock = 2131427566;

			// aapt resource value: 0x7f0b00f1
			public const int RetailItemDetailOverridePrice = 2131427569;

			// aapt resource value: 0x7f0b00ef
			public const int RetailItemDetailOverrideQty = 2131427567;

			// aapt resource value: 0x7f0b00ec
			public const int RetailItemDetailPricePerUnit = 2131427564;

			// aapt resource value: 0x7f0b00ed
			public const int RetailItemDetailStock = 2131427565;

			// aapt resource value: 0x7f0b00ea
			public const int RetailItemDetailUnvoid = 2131427562;

			// aapt resource value: 0x7f0b00e9
			public const int RetailItemDetailVoid = 2131427561;

			// aapt resource value: 0x7f0b00d3
			public const int RetailItemLookupAddItemToTransaction = 2131427539;

			// aapt resource value: 0x7f0b0090
			public const int RetailItemLookupTitle = 2131427472;

			// aapt resource value: 0x7f0b008f
			public const int RetailItemSearchTitle = 2131427471;

			// aapt resource value: 0x7f0b00d7
			public const int RetailPosCalculating = 2131427543;

			// aapt resource value: 0x7f0b00e2
			public const int RetailPosClickToRefreshContact = 2131427554;

			// aapt resource value: 0x7f0b00e3
			public const int RetailPosClickToRefreshCustomer = 2131427555;

			// aapt resource value: 0x7f0b00e4
			public const int RetailPosCouponCount = 2131427556;

			// aapt resource value: 0x7f0b00db
			public const int RetailPosCurrentDiscountAmount = 2131427547;

			// aapt resource value: 0x7f0b00dc
			public const int RetailPosCurrentDiscountPercent = 2131427548;

			// aapt resource value: 0x7f0b00d5
			public const int RetailPosDiscount = 2131427541;

			// aapt resource value: 0x7f0b00e0
			public const int RetailPosEnterDiscountAmount = 2131427552;

			// aapt resource value: 0x7f0b00e1
			public const int RetailPosEnterDiscountPercent = 2131427553;

			// aapt resource value: 0x7f0b00de
			public const int RetailPosItemLookup = 2131427550;

			// aapt resource value: 0x7f0b00df
			public const int RetailPosReturnItem = 2131427551;

			// aapt resource value: 0x7f0b00dd
			public const int RetailPosSuspendTransaction = 2131427549;

			// aapt resource value: 0x7f0b00da
			public const int RetailPosTotalDiscountAmount = 2131427546;

			// aapt resource value: 0x7f0b00d9
			public const int RetailPosTotalDiscountPercent = 2131427545;

			// aapt resource value: 0x7f0b00d8
			public const int RetailPosVoidTransaction = 2131427544;

			// aapt resource value: 0x7f0b00d6
			public const int RetailPosVoided = 2131427542;

			// aapt resource value: 0x7f0b00d1
			public const int RetailScanLookupFindLoyaltyContact = 2131427537;

			// aapt resource value: 0x7f0b00d2
			public const int RetailScanLookupItemLookup = 2131427538;

			// aapt resource value: 0x7f0b00d0
			public const int RetailScanLookupTitle = 2131427536;

			// aapt resource value: 0x7f0b0076
			public const int Settings = 2131427446;

			// aapt resource value: 0x7f0b00c7
			public const int SettingsAppDecimalFormat = 2131427527;

			// aapt resource value: 0x7f0b00c6
			public const int SettingsAppLanguage = 2131427526;

			// aapt resource value: 0x7f0b00bb
			public const int SettingsBatchSize = 2131427515;

			// aapt resource value: 0x7f0b00ca
			public const int SettingsBuild = 2131427530;

			// aapt resource value: 0x7f0b00c2
			public const int SettingsClearDB = 2131427522;

			// aapt resource value: 0x7f0b00c3
			public const int SettingsClearingDB = 2131427523;

			// aapt resource value: 0x7f0b00b6
			public const int SettingsContinuousScanning = 2131427510;

			// aapt resource value: 0x7f0b00bc
			public const int SettingsFullReplication = 2131427516;

			// aapt resource value: 0x7f0b00c5
			public const int SettingsLocaleSettings = 2131427525;

			// aapt resource value: 0x7f0b00c0
			public const int SettingsPing = 2131427520;

			// aapt resource value: 0x7f0b00c1
			public const int SettingsPingingServer = 2131427521;

			// aapt resource value: 0x7f0b00b7
			public const int SettingsReplicationsSettings = 2131427511;

			// aapt resource value: 0x7f0b00c8
			public const int SettingsRestartAppForChanges = 2131427528;

			// aapt resource value: 0x7f0b00b5
			public const int SettingsScanning = 2131427509;

			// aapt resource value: 0x7f0b00bd
			public const int SettingsServerSettings = 2131427517;

			// aapt resource value: 0x7f0b00b8
			public const int SettingsStoreId = 2131427512;

			// aapt resource value: 0x7f0b00b9
			public const int SettingsTerminalId = 2131427513;

			// aapt resource value: 0x7f0b00bf
			public const int SettingsTimeout = 2131427519;

			// aapt resource value: 0x7f0b00b3
			public const int SettingsTraining = 2131427507;

			// aapt resource value: 0x7f0b00b4
			public const int SettingsTrainingMode = 2131427508;

			// aapt resource value: 0x7f0b00ba
			public const int SettingsUpdateFrequency = 2131427514;

			// aapt resource value: 0x7f0b00be
			public const int SettingsUrl = 2131427518;

			// aapt resource value: 0x7f0b00c4
			public const int SettingsUrlChanged = 2131427524;

			// aapt resource value: 0x7f0b00c9
			public const int SettingsVersion = 2131427529;

			// aapt resource value: 0x7f0b013a
			public const int SignatureAccept = 2131427642;

			// aapt resource value: 0x7f0b013b
			public const int SignatureAuthorizationSignature = 2131427643;

			// aapt resource value: 0x7f0b0091
			public const int SplashAppCanotRunWithoutPermissions = 2131427473;

			// aapt resource value: 0x7f0b0092
			public const int SplashPleaseEnablePermissions = 2131427474;

			// aapt resource value: 0x7f0b013d
			public const int SuspendedTransactionsTitle = 2131427645;

			// aapt resource value: 0x7f0b0083
			public const int TenderLines = 2131427459;

			// aapt resource value: 0x7f0b013e
			public const int TenderLinesNoTenderLines = 2131427646;

			// aapt resource value: 0x7f0b0077
			public const int Transaction = 2131427447;

			// aapt resource value: 0x7f0b0173
			public const int TransactionModel = 2131427699;

			// aapt resource value: 0x7f0b0177
			public const int TransactionModelCalculatingTransaction = 2131427703;

			// aapt resource value: 0x7f0b016c
			public const int TransactionModelDiscountExceedsTransactionBalance = 2131427692;

			// aapt resource value: 0x7f0b017d
			public const int TransactionModelEmailingReceipt = 2131427709;

			// aapt resource value: 0x7f0b017b
			public const int TransactionModelEmptyIdentifier = 2131427707;

			// aapt resource value: 0x7f0b017a
			public const int TransactionModelEnterIdentifier = 2131427706;

			// aapt resource value: 0x7f0b0167
			public const int TransactionModelItemBlocked = 2131427687;

			// aapt resource value: 0x7f0b0165
			public const int TransactionModelItemNotFound = 2131427685;

			// aapt resource value: 0x7f0b0166
			public const int TransactionModelItemWithBarcodeNotFound = 2131427686;

			// aapt resource value: 0x7f0b0169
			public const int TransactionModelLineDiscountExceedsSaleLineAmount = 2131427689;

			// aapt resource value: 0x7f0b0168
			public const int TransactionModelLineDiscountToHigh = 2131427688;

			// aapt resource value: 0x7f0b016b
			public const int TransactionModelNoItemsToDiscount = 2131427691;

			// aapt resource value: 0x7f0b0176
			public const int TransactionModelPostingTransaction = 2131427702;

			// aapt resource value: 0x7f0b017c
			public const int TransactionModelPrintingReceipt = 2131427708;

			// aapt resource value: 0x7f0b0179
			public const int TransactionModelRetrievingTransaction = 2131427705;

			// aapt resource value: 0x7f0b0171
			public const int TransactionModelSuspendEmptyTransactionMessage = 2131427697;

			// aapt resource value: 0x7f0b0170
			public const int TransactionModelSuspendNullTransactionMessage = 2131427696;

			// aapt resource value: 0x7f0b016f
			public const int TransactionModelSuspendedTransactionNotFound = 2131427695;

			// aapt resource value: 0x7f0b0178
			public const int TransactionModelSuspendingTransaction = 2131427704;

			// aapt resource value: 0x7f0b016a
			public const int TransactionModelTotalDiscountToHigh = 2131427690;

			// aapt resource value: 0x7f0b0172
			public const int TransactionModelTransactionCannotBePosted = 2131427698;

			// aapt resource value: 0x7f0b0175
			public const int TransactionModelVoidConfirmation = 2131427701;

			// aapt resource value: 0x7f0b016e
			public const int TransactionModelVoidTransactionErrorActiveTenderlines = 2131427694;

			// aapt resource value: 0x7f0b016d
			public const int TransactionModelVoidTransactionFailed = 2131427693;

			// aapt resource value: 0x7f0b0174
			public const int TransactionModelVoidingTransaction = 2131427700;

			// aapt resource value: 0x7f0b008a
			public const int UserHintCheckoutMessage = 2131427466;

			// aapt resource value: 0x7f0b0089
			public const int UserHintCheckoutTitle = 2131427465;

			// aapt resource value: 0x7f0b0087
			public const int UserHintClear = 2131427463;

			// aapt resource value: 0x7f0b0086
			public const int UserHintGotIt = 2131427462;

			// aapt resource value: 0x7f0b008c
			public const int UserHintOtherStoreStockMessage = 2131427468;

			// aapt resource value: 0x7f0b008b
			public const int UserHintOtherStoreStockTitle = 2131427467;

			// aapt resource value: 0x7f0b008e
			public const int UserHintQtyMessage = 2131427470;

			// aapt resource value: 0x7f0b008d
			public const int UserHintQtyTitle = 2131427469;

			// aapt resource value: 0x7f0b0088
			public const int UserHintReset = 2131427464;

			// aapt resource value: 0x7f0b017e
			public const int UserModelUsernamePasswordInvalid = 2131427710;

			// aapt resource value: 0x7f0b0085
			public const int WantToLogOut = 2131427461;

			// aapt resource value: 0x7f0b007e
			public const int Yes = 2131427454;

			// aapt resource value: 0x7f0b0008
			public const int abc_action_bar_home_description = 2131427336;

			// aapt resource value: 0x7f0b0009
			public const int abc_action_bar_home_description_format = 2131427337;

			// aapt resource value: 0x7f0b000a
			public const int abc_action_bar_home_subtitle_description_format = 2131427338;

			// aapt resource value: 0x7f0b000b
			public const int abc_action_bar_up_description = 2131427339;

			// aapt resource value: 0x7f0b000c
			public const int abc_action_menu_overflow_description = 2131427340;

			// aapt resource value: 0x7f0b000d
			public const int abc_action_mode_done = 2131427341;

			// aapt resource value: 0x7f0b000e
			public const int abc_activity_chooser_view_see_all = 2131427342;

			// aapt resource value: 0x7f0b000f
			public const int abc_activitychooserview_choose_application = 2131427343;

			// aapt resource value: 0x7f0b0010
			public const int abc_capital_off = 2131427344;

			// aapt resource value: 0x7f0b0011
			public const int abc_capital_on = 2131427345;

			// aapt resource value: 0x7f0b001d
			public const int abc_font_family_body_1_material = 2131427357;

			// aapt resource value: 0x7f0b001e
			public const int abc_font_family_body_2_material = 2131427358;

			// aapt resource value: 0x7f0b001f
			public const int abc_font_family_button_material = 2131427359;

			// aapt resource value: 0x7f0b0020
			public const int abc_font_family_caption_material = 2131427360;

			// aapt resource value: 0x7f0b0021
			public const int abc_font_family_display_1_material = 2131427361;

			// aapt resource value: 0x7f0b0022
			public const int abc_font_family_display_2_material = 2131427362;

			// aapt resource value: 0x7f0b0023
			public const int abc_font_family_display_3_material = 2131427363;

			// aapt resource value: 0x7f0b0024
			public const int abc_font_family_display_4_material = 2131427364;

			// aapt resource value: 0x7f0b0025
			public const int abc_font_family_headline_material = 2131427365;

			// aapt resource value: 0x7f0b0026
			public const int abc_font_family_menu_material = 2131427366;

			// aapt resource value: 0x7f0b0027
			public const int abc_font_family_subhead_material = 2131427367;

			// aapt resource value: 0x7f0b0028
			public const int abc_font_family_title_material = 2131427368;

			// aapt resource value: 0x7f0b0012
			public const int abc_search_hint = 2131427346;

			// aapt resource value: 0x7f0b0013
			public const int abc_searchview_description_clear = 2131427347;

			// aapt resource value: 0x7f0b0014
			public const int abc_searchview_description_query = 2131427348;

			// aapt resource value: 0x7f0b0015
			public const int abc_searchview_description_search = 2131427349;

			// aapt resource value: 0x7f0b0016
			public const int abc_searchview_description_submit = 2131427350;

			// aapt resource value: 0x7f0b0017
			public const int abc_searchview_description_voice = 2131427351;

			// aapt resource value: 0x7f0b0018
			public const int abc_shareactionprovider_share_with = 2131427352;

			// aapt resource value: 0x7f0b0019
			public const int abc_shareactionprovider_share_with_application = 2131427353;

			// aapt resource value: 0x7f0b001a
			public const int abc_toolbar_collapse_description = 2131427354;

			// aapt resource value: 0x7f0b0000
			public const int appbar_scrolling_view_behavior = 2131427328;

			// aapt resource value: 0x7f0b0001
			public const int bottom_sheet_behavior = 2131427329;

			// aapt resource value: 0x7f0b0002
			public const int character_counter_pattern = 2131427330;

			// aapt resource value: 0x7f0b002b
			public const int hockeyapp_crash_dialog_app_name_fallback = 2131427371;

			// aapt resource value: 0x7f0b002c
			public const int hockeyapp_crash_dialog_message = 2131427372;

			// aapt resource value: 0x7f0b002d
			public const int hockeyapp_crash_dialog_negative_button = 2131427373;

			// aapt resource value: 0x7f0b002e
			public const int hockeyapp_crash_dialog_neutral_button = 2131427374;

			// aapt resource value: 0x7f0b002f
			public const int hockeyapp_crash_dialog_positive_button = 2131427375;

			// aapt resource value: 0x7f0b0030
			public const int hockeyapp_crash_dialog_title = 2131427376;

			// aapt resource value: 0x7f0b0031
			public const int hockeyapp_dialog_error_message = 2131427377;

			// aapt resource value: 0x7f0b0032
			public const int hockeyapp_dialog_error_title = 2131427378;

			// aapt resource value: 0x7f0b0033
			public const int hockeyapp_dialog_negative_button = 2131427379;

			// aapt resource value: 0x7f0b0034
			public const int hockeyapp_dialog_positive_button = 2131427380;

			// aapt resource value: 0x7f0b0035
			public const int hockeyapp_download_failed_dialog_message = 2131427381;

			// aapt resource value: 0x7f0b0036
			public const int hockeyapp_download_failed_dialog_negative_button = 2131427382;

			// aapt resource value: 0x7f0b0037
			public const int hockeyapp_download_failed_dialog_positive_button = 2131427383;

			// aapt resource value: 0x7f0b0038
			public const int hockeyapp_download_failed_dialog_title = 2131427384;

			// aapt resource value: 0x7f0b0039
			public const int hockeyapp_error_no_network_message = 2131427385;

			// aapt resource value: 0x7f0b003a
			public const int hockeyapp_expiry_info_text = 2131427386;

			// aapt resource value: 0x7f0b003b
			public const int hockeyapp_expiry_info_title = 2131427387;

			// aapt resource value: 0x7f0b003c
			public const int hockeyapp_feedback_attach_file = 2131427388;

			// aapt resource value: 0x7f0b003d
			public const int hockeyapp_feedback_attach_picture = 2131427389;

			// aapt resource value: 0x7f0b003e
			public const int hockeyapp_feedback_attachment_button_text = 2131427390;

			// aapt resource value: 0x7f0b003f
			public const int hockeyapp_feedback_attachment_error = 2131427391;

			// aapt resource value: 0x7f0b0040
			public const int hockeyapp_feedback_attachment_loading = 2131427392;

			// aapt resource value: 0x7f0b0041
			public const int hockeyapp_feedback_email_hint = 2131427393;

			// aapt resource value: 0x7f0b0042
			public const int hockeyapp_feedback_failed_text = 2131427394;

			// aapt resource value: 0x7f0b0043
			public const int hockeyapp_feedback_failed_title = 2131427395;

			// aapt resource value: 0x7f0b0044
			public const int hockeyapp_feedback_fetching_feedback_text = 2131427396;

			// aapt resource value: 0x7f0b0045
			public const int hockeyapp_feedback_generic_error = 2131427397;

			// aapt resource value: 0x7f0b0046
			public const int hockeyapp_feedback_last_updated_text = 2131427398;

			// aapt resource value: 0x7f0b0047
			public const int hockeyapp_feedback_max_attachments_allowed = 2131427399;

			// aapt resource value: 0x7f0b0048
			public const int hockeyapp_feedback_message_hint = 2131427400;

			// aapt resource value: 0x7f0b0049
			public const int hockeyapp_feedback_name_hint = 2131427401;

			// aapt resource value: 0x7f0b004a
			public const int hockeyapp_feedback_refresh_button_text = 2131427402;

			// aapt resource value: 0x7f0b004b
			public const int hockeyapp_feedback_response_button_text = 2131427403;

			// aapt resource value: 0x7f0b004c
			public const int hockeyapp_feedback_select_file = 2131427404;

			// aapt resource value: 0x7f0b004d
			public const int hockeyapp_feedback_select_picture = 2131427405;

			// aapt resource value: 0x7f0b004e
			public const int hockeyapp_feedback_send_button_text = 2131427406;

			// aapt resource value: 0x7f0b004f
			public const int hockeyapp_feedback_send_generic_error = 2131427407;

			// aapt resource value: 0x7f0b0050
			public const int hockeyapp_feedback_send_network_error = 2131427408;

			// aapt resource value: 0x7f0b0051
			public const int hockeyapp_feedback_sending_feedback_text = 2131427409;

			// aapt resource value: 0x7f0b0052
			public const int hockeyapp_feedback_subject_hint = 2131427410;

			// aapt resource value: 0x7f0b0053
			public const int hockeyapp_feedback_title = 2131427411;

			// aapt resource value: 0x7f0b0054
			public const int hockeyapp_feedback_validate_email_empty = 2131427412;

			// aapt resource value: 0x7f0b0055
			public const int hockeyapp_feedback_validate_email_error = 2131427413;

			// aapt resource value: 0x7f0b0056
			public const int hockeyapp_feedback_validate_name_error = 2131427414;

			// aapt resource value: 0x7f0b0057
			public const int hockeyapp_feedback_validate_subject_error = 2131427415;

			// aapt resource value: 0x7f0b0058
			public const int hockeyapp_feedback_validate_text_error = 2131427416;

			// aapt resource value: 0x7f0b0059
			public const int hockeyapp_login_email_hint = 2131427417;

			// aapt resource value: 0x7f0b005a
			public const int hockeyapp_login_headline_text = 2131427418;

			// aapt resource value: 0x7f0b005b
			public const int hockeyapp_login_headline_text_email_only = 2131427419;

			// aapt resource value: 0x7f0b005c
			public const int hockeyapp_login_login_button_text = 2131427420;

			// aapt resource value: 0x7f0b005d
			public const int hockeyapp_login_missing_credentials_toast = 2131427421;

			// aapt resource value: 0x7f0b005e
			public const int hockeyapp_login_password_hint = 2131427422;

			// aapt resource value: 0x7f0b005f
			public const int hockeyapp_paint_dialog_message = 2131427423;

			// aapt resource value: 0x7f0b0060
			public const int hockeyapp_paint_dialog_negative_button = 2131427424;

			// aapt resource value: 0x7f0b0061
			public const int hockeyapp_paint_dialog_neutral_button = 2131427425;

			// aapt resource value: 0x7f0b0062
			public const int hockeyapp_paint_dialog_positive_button = 2131427426;

			// aapt resource value: 0x7f0b0063
			public const int hockeyapp_paint_indicator_toast = 2131427427;

			// aapt resource value: 0x7f0b0064
			public const int hockeyapp_paint_menu_clear = 2131427428;

			// aapt resource value: 0x7f0b0065
			public const int hockeyapp_paint_menu_save = 2131427429;

			// aapt resource value: 0x7f0b0066
			public const int hockeyapp_paint_menu_undo = 2131427430;

			// aapt resource value: 0x7f0b0067
			public const int hockeyapp_permission_dialog_negative_button = 2131427431;

			// aapt resource value: 0x7f0b0068
			public const int hockeyapp_permission_dialog_positive_button = 2131427432;

			// aapt resource value: 0x7f0b0069
			public const int hockeyapp_permission_update_message = 2131427433;

			// aapt resource value: 0x7f0b006a
			public const int hockeyapp_permission_update_title = 2131427434;

			// aapt resource value: 0x7f0b006b
			public const int hockeyapp_update_button = 2131427435;

			// aapt resource value: 0x7f0b006c
			public const int hockeyapp_update_dialog_message = 2131427436;

			// aapt resource value: 0x7f0b006d
			public const int hockeyapp_update_dialog_negative_button = 2131427437;

			// aapt resource value: 0x7f0b006e
			public const int hockeyapp_update_dialog_positive_button = 2131427438;

			// aapt resource value: 0x7f0b006f
			public const int hockeyapp_update_dialog_title = 2131427439;

			// aapt resource value: 0x7f0b0070
			public const int hockeyapp_update_mandatory_toast = 2131427440;

			// aapt resource value: 0x7f0b0071
			public const int hockeyapp_update_version_details_label = 2131427441;

			// aapt resource value: 0x7f0b002a
			public const int library_name = 2131427370;

			// aapt resource value: 0x7f0b0029
			public const int ok = 2131427369;

			// aapt resource value: 0x7f0b0003
			public const int password_toggle_content_description = 2131427331;

			// aapt resource value: 0x7f0b0004
			public const int path_password_eye = 2131427332;

			// aapt resource value: 0x7f0b0005
			public const int path_password_eye_mask_strike_through = 2131427333;

			// aapt resource value: 0x7f0b0006
			public const int path_password_eye_mask_visible = 2131427334;

			// aapt resource value: 0x7f0b0007
			public const int path_password_strike_through = 2131427335;

			// aapt resource value: 0x7f0b001b
			public const int search_menu_title = 2131427355;

			// aapt resource value: 0x7f0b001c
			public const int status_bar_notification_info_overflow = 2131427356;

			// aapt resource value: 0x7f0b0183
			public const int AvailablePoints = 2131427715;

			// aapt resource value: 0x7f0b0184
			public const int CheckingLicence = 2131427716;

			// aapt resource value: 0x7f0b0185
			public const int Close = 2131427717;

			// aapt resource value: 0x7f0b0186
			public const int Discount_Format = 2131427718;

			// aapt resource value: 0x7f0b0187
			public const int Discount_Title = 2131427719;

			// aapt resource value: 0x7f0b0188
			public const int ErrorLogin = 2131427720;

			// aapt resource value: 0x7f0b0189
			public const int ItemBarcodeNotExists = 2131427721;

			// aapt resource value: 0x7f0b018a
			public const int ItemBlocked = 2131427722;

			// aapt resource value: 0x7f0b018b
			public const int ItemNotOnFile = 2131427723;

			// aapt resource value: 0x7f0b018c
			public const int LoyaltyContactDetailFragmentTitle = 2131427724;

			// aapt resource value: 0x7f0b018d
			public const int LoyaltyContactHouseholds = 2131427725;

			// aapt resource value: 0x7f0b018e
			public const int LoyaltyContactIdentities = 2131427726;

			// aapt resource value: 0x7f0b018f
			public const int LoyaltyContactOfferFragmentTitle = 2131427727;

			// aapt resource value: 0x7f0b0190
			public const int LoyaltyContactPhildren = 2131427728;

			// aapt resource value: 0x7f0b0191
			public const int LoyaltyContactPointsFormat = 2131427729;

			// aapt resource value: 0x7f0b0192
			public const int LoyaltyContactProperties = 2131427730;

			// aapt resource value: 0x7f0b0193
			public const int LoyaltyContactTransactionFragmentTitle = 2131427731;

			// aapt resource value: 0x7f0b0194
			public const int NotActivate_InvalidLicense = 2131427732;

			// aapt resource value: 0x7f0b0195
			public const int NotActivate_NoNetwork = 2131427733;

			// aapt resource value: 0x7f0b0196
			public const int NotActivate_Trial = 2131427734;

			// aapt resource value: 0x7f0b0197
			public const int NotActivate_TrialExpired = 2131427735;

			// aapt resource value: 0x7f0b0198
			public const int NotActivate_WrongDB = 2131427736;

			// aapt resource value: 0x7f0b0199
			public const int OK = 2131427737;

			// aapt resource value: 0x7f0b019a
			public const int Other_Title = 2131427738;

			// aapt resource value: 0x7f0b019b
			public const int PreparingLogin = 2131427739;

			// aapt resource value: 0x7f0b019c
			public const int ProblemReplication = 2131427740;

			// aapt resource value: 0x7f0b019d
			public const int ProgressViewDataLoading = 2131427741;

			// aapt resource value: 0x7f0b019e
			public const int RetailPosDrawerBasketDiscountAmount = 2131427742;

			// aapt resource value: 0x7f0b019f
			public const int RetailPosDrawerBasketDiscountPercentage = 2131427743;

			// aapt resource value: 0x7f0b01a0
			public const int RetailPosDrawerBasketHeader = 2131427744;

			// aapt resource value: 0x7f0b01a1
			public const int RetailPosDrawerBasketSuspend = 2131427745;

			// aapt resource value: 0x7f0b01a2
			public const int RetailPosDrawerBasketVoid = 2131427746;

			// aapt resource value: 0x7f0b01a3
			public const int RetailPosDrawerDiscountAmountFormatter = 2131427747;

			// aapt resource value: 0x7f0b01a4
			public const int RetailPosDrawerDiscountAmountPrompt = 2131427748;

			// aapt resource value: 0x7f0b01a5
			public const int RetailPosDrawerDiscountPercentFormatter = 2131427749;

			// aapt resource value: 0x7f0b01a6
			public const int RetailPosDrawerDiscountPercentPrompt = 2131427750;

			// aapt resource value: 0x7f0b01a7
			public const int RetailPosDrawerLookupHeader = 2131427751;

			// aapt resource value: 0x7f0b01a8
			public const int RetailPosDrawerLookupPLU = 2131427752;

			// aapt resource value: 0x7f0b01a9
			public const int RetailPosDrawerLookupReturn = 2131427753;

			// aapt resource value: 0x7f0b01aa
			public const int RetailPosDrawerTransactionHeader = 2131427754;

			// aapt resource value: 0x7f0b01ab
			public const int RetailPosDrawerTransactionLookup = 2131427755;

			// aapt resource value: 0x7f0b01ac
			public const int RetailPosTotalDiscountFormatter = 2131427756;

			// aapt resource value: 0x7f0b01ad
			public const int RetailPosTotalItemsFormatter = 2131427757;

			// aapt resource value: 0x7f0b01ae
			public const int RetailPosTotalTaxFormatter = 2131427758;

			// aapt resource value: 0x7f0b01af
			public const int RetailPos_Description_Line3 = 2131427759;

			// aapt resource value: 0x7f0b01b0
			public const int RetailPos_Qty = 2131427760;

			// aapt resource value: 0x7f0b01b1
			public const int RetailPos_VoidTendertype = 2131427761;

			// aapt resource value: 0x7f0b01b2
			public const int RetailPos_Voided = 2131427762;

			// aapt resource value: 0x7f0b01b3
			public const int RetailScanLookupCustomersTab = 2131427763;

			// aapt resource value: 0x7f0b01b4
			public const int RetailScanLookupItemsTab = 2131427764;

			// aapt resource value: 0x7f0b01b5
			public const int SelectedCoupons = 2131427765;

			// aapt resource value: 0x7f0b01b6
			public const int Subtotal_Title = 2131427766;

			// aapt resource value: 0x7f0b01b7
			public const int Take = 2131427767;

			// aapt resource value: 0x7f0b01b8
			public const int Tax_Title = 2131427768;

			// aapt resource value: 0x7f0b01b9
			public const int Total_Title = 2131427769;

			// aapt resource value: 0x7f0b01ba
			public const int Untake = 2131427770;

			// aapt resource value: 0x7f0b01bb
			public const int ValidateConfirmPassw = 2131427771;

			// aapt resource value: 0x7f0b01bc
			public const int ValidateEmail = 2131427772;

			// aapt resource value: 0x7f0b01bd
			public const int ValidateFirstName = 2131427773;

			// aapt resource value: 0x7f0b01be
			public const int ValidatePassword = 2131427774;

			// aapt resource value: 0x7f0b01bf
			public const int ValidateUsername = 2131427775;

			// aapt resource value: 0x7f0b01c0
			public const int button_ok = 2131427776;

			// aapt resource value: 0x7f0b01c1
			public const int calculating_trans = 2131427777;

			// aapt resource value: 0x7f0b01c2
			public const int cancel = 2131427778;

			// aapt resource value: 0x7f0b01c3
			public const int cancel_dialog = 2131427779;

			// aapt resource value: 0x7f0b01c4
			public const int email_receipt = 2131427780;

			// aapt resource value: 0x7f0b01c5
			public const int exc_error_generic = 2131427781;

			// aapt resource value: 0x7f0b01c6
			public const int exc_overtendering_exceeds_allowed_limit = 2131427782;

			// aapt resource value: 0x7f0b01c7
			public const int exc_overtendering_not_allowed = 2131427783;

			// aapt resource value: 0x7f0b01c8
			public const int exc_sqlstatuscode_commit_error = 2131427784;

			// aapt resource value: 0x7f0b01c9
			public const int exc_sqlstatuscode_connection_error = 2131427785;

			// aapt resource value: 0x7f0b01ca
			public const int exc_sqlstatuscode_constraint_error = 2131427786;

			// aapt resource value: 0x7f0b01cb
			public const int exc_sqlstatuscode_create_table_error = 2131427787;

			// aapt resource value: 0x7f0b01cc
			public const int exc_sqlstatuscode_general_error = 2131427788;

			// aapt resource value: 0x7f0b01cd
			public const int exc_sqlstatuscode_insert_error = 2131427789;

			// aapt resource value: 0x7f0b01ce
			public const int exc_sqlstatuscode_not_implemented = 2131427790;

			// aapt resource value: 0x7f0b01cf
			public const int exc_sqlstatuscode_query_error = 2131427791;

			// aapt resource value: 0x7f0b01d0
			public const int exc_sqlstatuscode_rollback_error = 2131427792;

			// aapt resource value: 0x7f0b01d1
			public const int exc_sqlstatuscode_update_error = 2131427793;

			// aapt resource value: 0x7f0b01d2
			public const int exc_suspendedtransactionnotfound = 2131427794;

			// aapt resource value: 0x7f0b01d3
			public const int exc_uierrorcode_item_blocked = 2131427795;

			// aapt resource value: 0x7f0b01d4
			public const int exc_uierrorcode_item_has_variant_registration = 2131427796;

			// aapt resource value: 0x7f0b01d5
			public const int exc_uierrorcode_item_quantity_zero = 2131427797;

			// aapt resource value: 0x7f0b01d6
			public const int exc_uierrorcode_no_data_in_request = 2131427798;

			// aapt resource value: 0x7f0b01d7
			public const int exc_uierrorcode_not_connected = 2131427799;

			// aapt resource value: 0x7f0b01d8
			public const int exc_uierrorcode_not_data_in_model = 2131427800;

			// aapt resource value: 0x7f0b01d9
			public const int exc_uierrorcode_price_error = 2131427801;

			// aapt resource value: 0x7f0b01da
			public const int exc_uierrorcode_quantity_not_available = 2131427802;

			// aapt resource value: 0x7f0b01db
			public const int exc_uierrorcode_request_error = 2131427803;

			// aapt resource value: 0x7f0b01dc
			public const int exc_uierrorcode_result_error = 2131427804;

			// aapt resource value: 0x7f0b01dd
			public const int exc_uierrorcode_result_no_data = 2131427805;

			// aapt resource value: 0x7f0b01de
			public const int exc_uierrorcode_server_no_api_response = 2131427806;

			// aapt resource value: 0x7f0b01df
			public const int exc_uierrorcode_vendor_error = 2131427807;

			// aapt resource value: 0x7f0b01e0
			public const int exc_undertendering_not_allowed = 2131427808;

			// aapt resource value: 0x7f0b01e1
			public const int exc_webexception_start = 2131427809;

			// aapt resource value: 0x7f0b01e2
			public const int exception_line_discount_amount_too_high = 2131427810;

			// aapt resource value: 0x7f0b01e3
			public const int exception_line_discount_percentage_too_high = 2131427811;

			// aapt resource value: 0x7f0b01e4
			public const int exception_total_discount_amount_too_high = 2131427812;

			// aapt resource value: 0x7f0b01e5
			public const int exception_total_discount_perentage_too_high = 2131427813;

			// aapt resource value: 0x7f0b01e6
			public const int exception_total_discount_zero_gross_amount = 2131427814;

			// aapt resource value: 0x7f0b01e7
			public const int exception_void_due_to_tenderlines = 2131427815;

			// aapt resource value: 0x7f0b01e8
			public const int get_suspended_transaction_message = 2131427816;

			// aapt resource value: 0x7f0b01e9
			public const int hint_pay_message = 2131427817;

			// aapt resource value: 0x7f0b01ea
			public const int hint_pay_title = 2131427818;

			// aapt resource value: 0x7f0b01eb
			public const int loyaltycontactoffercoupon_header_coupons = 2131427819;

			// aapt resource value: 0x7f0b01ec
			public const int loyaltycontactoffercoupon_header_line_discounts = 2131427820;

			// aapt resource value: 0x7f0b01ed
			public const int loyaltycontactoffercoupon_header_mix_match_offers = 2131427821;

			// aapt resource value: 0x7f0b01ee
			public const int loyaltycontactoffercoupon_header_multiline_discounts = 2131427822;

			// aapt resource value: 0x7f0b01ef
			public const int loyaltycontactoffercoupon_header_promotion_offers = 2131427823;

			// aapt resource value: 0x7f0b01f0
			public const int order_coupons_unknown_contact = 2131427824;

			// aapt resource value: 0x7f0b01f1
			public const int printing_trans = 2131427825;

			// aapt resource value: 0x7f0b01f2
			public const int progress_contact_create = 2131427826;

			// aapt resource value: 0x7f0b01f3
			public const int progress_contact_get_one = 2131427827;

			// aapt resource value: 0x7f0b01f4
			public const int progress_contact_search = 2131427828;

			// aapt resource value: 0x7f0b01f5
			public const int progress_customer_get_multiple = 2131427829;

			// aapt resource value: 0x7f0b01f6
			public const int progress_customer_get_one = 2131427830;

			// aapt resource value: 0x7f0b01f7
			public const int suspend_dialog = 2131427831;

			// aapt resource value: 0x7f0b01f8
			public const int suspend_invalid_message = 2131427832;

			// aapt resource value: 0x7f0b01f9
			public const int suspend_null_transaction = 2131427833;

			// aapt resource value: 0x7f0b01fa
			public const int suspend_with_no_sale_lines = 2131427834;

			// aapt resource value: 0x7f0b01fb
			public const int suspended_transaction_not_found = 2131427835;

			// aapt resource value: 0x7f0b01fc
			public const int suspending_trans = 2131427836;

			// aapt resource value: 0x7f0b01fd
			public const int transaction_not_voided = 2131427837;

			// aapt resource value: 0x7f0b01fe
			public const int transaction_voided_locally = 2131427838;

			// aapt resource value: 0x7f0b01ff
			public const int txt_permissionerror_md = 2131427839;

			// aapt resource value: 0x7f0b0200
			public const int txt_permissionerror_md_settings = 2131427840;

			// aapt resource value: 0x7f0b0201
			public const int unknown_customer = 2131427841;

			// aapt resource value: 0x7f0b0202
			public const int void_transaction = 2131427842;

			// aapt resource value: 0x7f0b0203
			public const int void_transaction_dialog = 2131427843;

			// aapt resource value: 0x7f0b0204
			public const int void_transaction_message = 2131427844;

			// aapt resource value: 0x7f0b0205
			public const int wrongUsernameOrPassword = 2131427845;

			// aapt resource value: 0x7f0b0206
			public const int LoyaltyContactTransactionDetailTitle = 2131427846;

			// aapt resource value: 0x7f0b0207
			public const int LoyaltyOrCustomerTitle = 2131427847;

			// aapt resource value: 0x7f0b0208
			public const int PaymentCurrencyRate = 2131427848;

			// aapt resource value: 0x7f0b0209
			public const int PaymentChangeBack = 2131427849;

			// aapt resource value: 0x7f0b020a
			public const int PaymentReceiptPrinted = 2131427850;

			// aapt resource value: 0x7f0b020b
			public const int PaymentPayCurrency = 2131427851;

			// aapt resource value: 0x7f0b020c
			public const int RetailPosBarcodeHint = 2131427852;

			// aapt resource value: 0x7f0b020d
			public const int RetailItemDetailIncreaseQty = 2131427853;

			// aapt resource value: 0x7f0b020e
			public const int RetailItemDetailDecreaseQty = 2131427854;

			// aapt resource value: 0x7f0b020f
			public const int RetailItemDetailShowItem = 2131427855;

			// aapt resource value: 0x7f0b0210
			public const int RetailItemCrossSellTitle = 2131427856;
			
			static String() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private String() {
			}
		}
	}
}
#pragma warning restore 1591
