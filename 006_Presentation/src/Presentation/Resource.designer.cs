#pragma warning disable 1591

namespace Presentation
{
	public partial class Resource
	{
		public class Id
		{
			public const int BaseDrawerScreenDrawerLayout = 2131361912;

			public const int BaseDrawerScreenLeftDrawer = 2131361914;

			public const int BaseScreenContent = 2131361913;

			public const int BaseScreenDetailContent = 2131362181;

			public const int BaseScreenExtendedActionBarLeft = 2131362179;

			public const int BaseScreenExtendedActionBarRight = 2131362180;

			public const int CashBackCashBack = 2131361915;

			public const int CashBackDone = 2131361916;

			public const int CustomerClearFromTransaction = 2131361921;

			public const int CustomerScreenAddress = 2131361918;

			public const int CustomerScreenEmail = 2131361920;

			public const int CustomerScreenName = 2131361917;

			public const int CustomerScreenTelephone = 2131361919;

			public const int CustomerSearchItemSubtitle = 2131361923;

			public const int CustomerSearchItemTitle = 2131361922;

			public const int CustomerSearchList = 2131361926;

			public const int CustomerSearchType = 2131361925;

			public const int CustomerSearchView = 2131361924;

			public const int EditTextDialogEditText = 2131361939;

			public const int ErrorLogItemTitle = 2131361940;

			public const int ErrorLogList = 2131361941;

			public const int ListHeaderItemTitle = 2131361970;

			public const int LoginScreenImage = 2131361971;

			public const int LoginScreenLicence = 2131361974;

			public const int LoginScreenLogin = 2131361975;

			public const int LoginScreenPassword = 2131361973;

			public const int LoginScreenUsername = 2131361972;

			public const int LoyaltyContactCreateButton = 2131361982;

			public const int LoyaltyContactCreateConfirmPassword = 2131361980;

			public const int LoyaltyContactCreateEmail = 2131361977;

			public const int LoyaltyContactCreateFirstName = 2131361981;

			public const int LoyaltyContactCreatePassword = 2131361978;

			public const int LoyaltyContactCreatePasswordPolicy = 2131361979;

			public const int LoyaltyContactCreateUsername = 2131361976;

			public const int LoyaltyContactDetailAddToTransaction = 2131361989;

			public const int LoyaltyContactDetailAddress = 2131361986;

			public const int LoyaltyContactDetailClub = 2131361983;

			public const int LoyaltyContactDetailEmail = 2131361987;

			public const int LoyaltyContactDetailName = 2131361985;

			public const int LoyaltyContactDetailPoints = 2131361984;

			public const int LoyaltyContactDetailProfiles = 2131361988;

			public const int LoyaltyContactOfferAndCouponItemSubtitle = 2131361991;

			public const int LoyaltyContactOfferAndCouponItemTitle = 2131361990;

			public const int LoyaltyContactOfferAndCouponItemUse = 2131361992;

			public const int LoyaltyContactOfferAndCouponList = 2131361993;

			public const int LoyaltyContactPager = 2131361995;

			public const int LoyaltyContactSearchItemSubtitle = 2131361997;

			public const int LoyaltyContactSearchItemTitle = 2131361996;

			public const int LoyaltyContactSearchList = 2131362000;

			public const int LoyaltyContactSearchType = 2131361999;

			public const int LoyaltyContactSearchView = 2131361998;

			public const int LoyaltyContactTabLayout = 2131361994;

			public const int LoyaltyContactTransactionDetailItemDiscount = 2131362005;

			public const int LoyaltyContactTransactionDetailItemQty = 2131362002;

			public const int LoyaltyContactTransactionDetailItemTitle = 2131362001;

			public const int LoyaltyContactTransactionDetailItemTotal = 2131362003;

			public const int LoyaltyContactTransactionDetailItemVariant = 2131362004;

			public const int LoyaltyContactTransactionDetailList = 2131362007;

			public const int LoyaltyContactTransactionDetailTitleContainer = 2131362006;

			public const int LoyaltyContactTransactionDetailTotalItemDescription = 2131362008;

			public const int LoyaltyContactTransactionDetailTotalItemTotal = 2131362009;

			public const int LoyaltyContactTransactionItemSubtitle = 2131362011;

			public const int LoyaltyContactTransactionItemTitle = 2131362010;

			public const int LoyaltyContactTransactionList = 2131362012;

			public const int LoyaltyOrCustomerScreenPager = 2131362014;

			public const int LoyaltyOrCustomerScreenTabLayout = 2131362013;

			public const int MenuViewClearHints = 2131362196;

			public const int MenuViewContact = 2131362201;

			public const int MenuViewCreateLoyaltyContact = 2131362188;

			public const int MenuViewCurrency = 2131362189;

			public const int MenuViewErrorLog = 2131362194;

			public const int MenuViewLineDiscountAmount = 2131362192;

			public const int MenuViewLineDiscountPercent = 2131362191;

			public const int MenuViewOpenInventory = 2131362195;

			public const int MenuViewPluMenu = 2131362200;

			public const int MenuViewResetHints = 2131362197;

			public const int MenuViewSave = 2131362203;

			public const int MenuViewScanBarcode = 2131362198;

			public const int MenuViewSearch = 2131362199;

			public const int MenuViewSendErrorLog = 2131362202;

			public const int MenuViewSendFeedback = 2131362190;

			public const int MenuViewSettings = 2131362193;

			public const int MenuViewTenderLines = 2131362204;

			public const int NumpadAmount = 2131362039;

			public const int NumpadDel = 2131362051;

			public const int NumpadDone = 2131362052;

			public const int NumpadDot = 2131362049;

			public const int NumpadEight = 2131362047;

			public const int NumpadFive = 2131362044;

			public const int NumpadFour = 2131362043;

			public const int NumpadNine = 2131362048;

			public const int NumpadOne = 2131362040;

			public const int NumpadPrompt = 2131362038;

			public const int NumpadSeven = 2131362046;

			public const int NumpadSix = 2131362045;

			public const int NumpadThree = 2131362042;

			public const int NumpadTwo = 2131362041;

			public const int NumpadZero = 2131362050;

			public const int PaymentBalance = 2131362063;

			public const int PaymentBalanceLabel = 2131362062;

			public const int PaymentDiscount = 2131362057;

			public const int PaymentDiscountLabel = 2131362056;

			public const int PaymentLoyaltyContact = 2131362053;

			public const int PaymentPayCard = 2131362066;

			public const int PaymentPayCash = 2131362065;

			public const int PaymentPayLoyaltyPoints = 2131362064;

			public const int PaymentPayment = 2131362061;

			public const int PaymentPaymentLabel = 2131362060;

			public const int PaymentSendToRegister = 2131362067;

			public const int PaymentSubtotal = 2131362055;

			public const int PaymentSubtotalLabel = 2131362054;

			public const int PaymentTax = 2131362059;

			public const int PaymentTaxLabel = 2131362058;

			public const int PluMenuContainerEight = 2131362082;

			public const int PluMenuContainerFive = 2131362076;

			public const int PluMenuContainerFour = 2131362074;

			public const int PluMenuContainerNine = 2131362084;

			public const int PluMenuContainerOne = 2131362068;

			public const int PluMenuContainerSeven = 2131362080;

			public const int PluMenuContainerSix = 2131362078;

			public const int PluMenuContainerThree = 2131362072;

			public const int PluMenuContainerTwo = 2131362070;

			public const int PluMenuItemEight = 2131362083;

			public const int PluMenuItemFive = 2131362077;

			public const int PluMenuItemFour = 2131362075;

			public const int PluMenuItemNine = 2131362085;

			public const int PluMenuItemOne = 2131362069;

			public const int PluMenuItemSeven = 2131362081;

			public const int PluMenuItemSix = 2131362079;

			public const int PluMenuItemThree = 2131362073;

			public const int PluMenuItemTwo = 2131362071;

			public const int PluMenuPager = 2131362086;

			public const int PluMenuPagerIndicator = 2131362087;

			public const int PluMenuTotal = 2131362088;

			public const int PosTotalApprox = 2131362094;

			public const int PosTotalDiscount = 2131362090;

			public const int PosTotalItems = 2131362089;

			public const int PosTotalPay = 2131362092;

			public const int PosTotalTax = 2131362091;

			public const int PosTotalTotal = 2131362093;

			public const int RetailHomeScreenRecall = 2131362097;

			public const int RetailHomeScreenReturnByReceipt = 2131362098;

			public const int RetailHomeScreenSale = 2131362095;

			public const int RetailHomeScreenScanLookup = 2131362096;

			public const int RetailItemCrossSell = 2131362101;

			public const int RetailItemCrossSellItems = 2131362099;

			public const int RetailItemDecreaseQty = 2131362111;

			public const int RetailItemDetail = 2131362110;

			public const int RetailItemDiscount = 2131362114;

			public const int RetailItemDiscountAmount = 2131362108;

			public const int RetailItemImage = 2131362102;

			public const int RetailItemIncreaseQty = 2131362112;

			public const int RetailItemLookupAddItemToTransaction = 2131362122;

			public const int RetailItemLookupDetail = 2131362121;

			public const int RetailItemLookupImage = 2131362117;

			public const int RetailItemLookupName = 2131362116;

			public const int RetailItemLookupPricePerUnit = 2131362119;

			public const int RetailItemLookupStock = 2131362120;

			public const int RetailItemLookupVariant = 2131362118;

			public const int RetailItemName = 2131362100;

			public const int RetailItemPrice = 2131362106;

			public const int RetailItemPricePerUnit = 2131362104;

			public const int RetailItemQty = 2131362105;

			public const int RetailItemSearchItemImage = 2131362123;

			public const int RetailItemSearchItemSubtitle = 2131362125;

			public const int RetailItemSearchItemTitle = 2131362124;

			public const int RetailItemSearchItems = 2131362127;

			public const int RetailItemSearchView = 2131362126;

			public const int RetailItemStock = 2131362109;

			public const int RetailItemStockItemStock = 2131362130;

			public const int RetailItemStockItemSubtitle = 2131362129;

			public const int RetailItemStockItemTitle = 2131362128;

			public const int RetailItemStockList = 2131362131;

			public const int RetailItemTotal = 2131362115;

			public const int RetailItemUOM = 2131362107;

			public const int RetailItemVariant = 2131362103;

			public const int RetailItemVoid = 2131362113;

			public const int RetailPosDrawerItemImage = 2131362132;

			public const int RetailPosDrawerItemSubtitle = 2131362134;

			public const int RetailPosDrawerItemTitle = 2131362133;

			public const int RetailPosList = 2131362149;

			public const int RetailPosLoyaltyContactItemCoupons = 2131362136;

			public const int RetailPosLoyaltyContactItemTitle = 2131362135;

			public const int RetailPosReturnItemDiscount = 2131362142;

			public const int RetailPosReturnItemImage = 2131362137;

			public const int RetailPosReturnItemName = 2131362138;

			public const int RetailPosReturnItemPrice = 2131362141;

			public const int RetailPosReturnItemQty = 2131362140;

			public const int RetailPosReturnItemReturnItems = 2131362143;

			public const int RetailPosReturnItemVariant = 2131362139;

			public const int RetailPosReturnList = 2131362145;

			public const int RetailPosReturnModeOn = 2131362147;

			public const int RetailPosReturnSwipeRefreshLayout = 2131362144;

			public const int RetailPosReturnTotal = 2131362146;

			public const int RetailPosScreenItemDiscount = 2131362156;

			public const int RetailPosScreenItemImage = 2131362151;

			public const int RetailPosScreenItemName = 2131362152;

			public const int RetailPosScreenItemPrice = 2131362155;

			public const int RetailPosScreenItemQty = 2131362154;

			public const int RetailPosScreenItemVariant = 2131362153;

			public const int RetailPosSwipeRefreshLayout = 2131362148;

			public const int RetailPosTotal = 2131362150;

			public const int RetailScanLookupScreenPager = 2131362158;

			public const int RetailScanLookupScreenTabLayout = 2131362157;

			public const int SelectItemUnitOfMeasureItemTitle = 2131362159;

			public const int SelectItemUomList = 2131362160;

			public const int SelectVariantItemTitle = 2131362161;

			public const int SelectVariantList = 2131362162;

			public const int SettingsScreenBatchSize = 2131362169;

			public const int SettingsScreenClearDB = 2131362170;

			public const int SettingsScreenDecimalFormatSpinner = 2131362172;

			public const int SettingsScreenLanguageSpinner = 2131362171;

			public const int SettingsScreenPing = 2131362165;

			public const int SettingsScreenStoreId = 2131362166;

			public const int SettingsScreenTerminalId = 2131362167;

			public const int SettingsScreenTimeout = 2131362164;

			public const int SettingsScreenUpdateFrequency = 2131362168;

			public const int SettingsScreenUrl = 2131362163;

			public const int SettingsScreenVersion = 2131362173;

			public const int SignaturePadDone = 2131362175;

			public const int SignaturePadSignature = 2131362174;

			public const int SuspendedTransactionItemTitle = 2131362176;

			public const int SuspendedTransactionsList = 2131362178;

			public const int SuspendedTransactionsRefreshLayout = 2131362177;

			public const int TenderLineItemTitle = 2131362182;

			public const int TenderLineItemVoided = 2131362183;

			public const int TenderLineItems = 2131362184;

			public const int action0 = 2131362018;

			public const int action_bar = 2131361897;

			public const int action_bar_activity_content = 2131361798;

			public const int action_bar_container = 2131361896;

			public const int action_bar_root = 2131361892;

			public const int action_bar_spinner = 2131361799;

			public const int action_bar_subtitle = 2131361863;

			public const int action_bar_title = 2131361862;

			public const int action_container = 2131362015;

			public const int action_context_bar = 2131361898;

			public const int action_divider = 2131362022;

			public const int action_image = 2131362016;

			public const int action_menu_divider = 2131361800;

			public const int action_menu_presenter = 2131361801;

			public const int action_mode_bar = 2131361894;

			public const int action_mode_bar_stub = 2131361893;

			public const int action_mode_close_button = 2131361864;

			public const int action_text = 2131362017;

			public const int actions = 2131362031;

			public const int activity_chooser_view_content = 2131361865;

			public const int add = 2131361851;

			public const int alertTitle = 2131361885;

			public const int all = 2131361833;

			public const int always = 2131361855;

			public const int auto = 2131361815;

			public const int beginning = 2131361853;

			public const int bottom = 2131361816;

			public const int buttonPanel = 2131361872;

			public const int button_add_response = 2131361955;

			public const int button_attachment = 2131361950;

			public const int button_login = 2131361960;

			public const int button_refresh = 2131361956;

			public const int button_send = 2131361951;

			public const int button_update = 2131361964;

			public const int cancel_action = 2131362019;

			public const int center = 2131361817;

			public const int center_horizontal = 2131361818;

			public const int center_vertical = 2131361819;

			public const int checkbox = 2131361888;

			public const int chronometer = 2131362027;

			public const int clip_horizontal = 2131361829;

			public const int clip_vertical = 2131361830;

			public const int collapseActionView = 2131361856;

			public const int contentFrame = 2131362185;

			public const int contentPanel = 2131361875;

			public const int custom = 2131361882;

			public const int customPanel = 2131361881;

			public const int decor_content_parent = 2131361895;

			public const int default_activity_button = 2131361868;

			public const int design_bottom_sheet = 2131361930;

			public const int design_menu_item_action_area = 2131361937;

			public const int design_menu_item_action_area_stub = 2131361936;

			public const int design_menu_item_text = 2131361935;

			public const int design_navigation_view = 2131361934;

			public const int disableHome = 2131361845;

			public const int edit_query = 2131361899;

			public const int end = 2131361820;

			public const int end_padder = 2131362037;

			public const int enterAlways = 2131361810;

			public const int enterAlwaysCollapsed = 2131361811;

			public const int exitUntilCollapsed = 2131361812;

			public const int expand_activities_button = 2131361866;

			public const int expanded_menu = 2131361887;

			public const int fill = 2131361831;

			public const int fill_horizontal = 2131361832;

			public const int fill_vertical = 2131361821;

			public const int @fixed = 2131361836;

			public const int home = 2131361802;

			public const int homeAsUp = 2131361846;

			public const int icon = 2131361870;

			public const int icon_group = 2131362032;

			public const int ifRoom = 2131361857;

			public const int image = 2131361867;

			public const int info = 2131362028;

			public const int input_email = 2131361946;

			public const int input_message = 2131361948;

			public const int input_name = 2131361945;

			public const int input_password = 2131361959;

			public const int input_subject = 2131361947;

			public const int item_touch_helper_previous_elevation = 2131361795;

			public const int label_author = 2131361966;

			public const int label_date = 2131361967;

			public const int label_last_updated = 2131361953;

			public const int label_message = 2131361942;

			public const int label_text = 2131361968;

			public const int label_title = 2131361962;

			public const int label_version = 2131361963;

			public const int largeLabel = 2131361928;

			public const int left = 2131361822;

			public const int line1 = 2131362033;

			public const int line3 = 2131362035;

			public const int listMode = 2131361843;

			public const int list_attachments = 2131361969;

			public const int list_feedback_messages = 2131361957;

			public const int list_item = 2131361869;

			public const int masked = 2131362187;

			public const int media_actions = 2131362021;

			public const int middle = 2131361854;

			public const int mini = 2131361834;

			public const int multiply = 2131361838;

			public const int navigation_header_container = 2131361933;

			public const int never = 2131361858;

			public const int none = 2131361826;

			public const int normal = 2131361835;

			public const int notification_background = 2131362030;

			public const int notification_main_column = 2131362024;

			public const int notification_main_column_container = 2131362023;

			public const int parallax = 2131361827;

			public const int parentPanel = 2131361874;

			public const int pin = 2131361828;

			public const int progress_circular = 2131361803;

			public const int progress_horizontal = 2131361804;

			public const int radio = 2131361890;

			public const int right = 2131361823;

			public const int right_icon = 2131362029;

			public const int right_side = 2131362025;

			public const int screen = 2131361839;

			public const int scroll = 2131361813;

			public const int scrollIndicatorDown = 2131361880;

			public const int scrollIndicatorUp = 2131361876;

			public const int scrollView = 2131361877;

			public const int scrollable = 2131361837;

			public const int search_badge = 2131361901;

			public const int search_bar = 2131361900;

			public const int search_button = 2131361902;

			public const int search_close_btn = 2131361907;

			public const int search_edit_frame = 2131361903;

			public const int search_go_btn = 2131361909;

			public const int search_mag_icon = 2131361904;

			public const int search_plate = 2131361905;

			public const int search_src_text = 2131361906;

			public const int search_voice_btn = 2131361910;

			public const int select_dialog_listview = 2131361911;

			public const int shortcut = 2131361889;

			public const int showCustom = 2131361847;

			public const int showHome = 2131361848;

			public const int showTitle = 2131361849;

			public const int showcase_button = 2131361807;

			public const int showcase_sub_text = 2131361808;

			public const int showcase_title_text = 2131361809;

			public const int smallLabel = 2131361927;

			public const int snackbar_action = 2131361932;

			public const int snackbar_text = 2131361931;

			public const int snap = 2131361814;

			public const int spacer = 2131361873;

			public const int split_action_bar = 2131361805;

			public const int src_atop = 2131361840;

			public const int src_in = 2131361841;

			public const int src_over = 2131361842;

			public const int start = 2131361824;

			public const int status_bar_latest_event_content = 2131362020;

			public const int submenuarrow = 2131361891;

			public const int submit_area = 2131361908;

			public const int tabMode = 2131361844;

			public const int text = 2131362036;

			public const int text2 = 2131362034;

			public const int textSpacerNoButtons = 2131361879;

			public const int textSpacerNoTitle = 2131361878;

			public const int text_headline = 2131361958;

			public const int text_input_password_toggle = 2131361938;

			public const int textinput_counter = 2131361792;

			public const int textinput_error = 2131361793;

			public const int time = 2131362026;

			public const int title = 2131361871;

			public const int titleDividerNoCustom = 2131361886;

			public const int title_template = 2131361884;

			public const int top = 2131361825;

			public const int topPanel = 2131361883;

			public const int touch_outside = 2131361929;

			public const int transition_current_scene = 2131361796;

			public const int transition_scene_layoutid_cache = 2131361797;

			public const int triangle = 2131361860;

			public const int underline = 2131361861;

			public const int up = 2131361806;

			public const int useLogo = 2131361850;

			public const int view_header = 2131361961;

			public const int view_offset_helper = 2131361794;

			public const int visible = 2131362186;

			public const int web_update_details = 2131361965;

			public const int withText = 2131361859;

			public const int wrap_content = 2131361852;

			public const int wrapper_attachments = 2131361949;

			public const int wrapper_feedback = 2131361944;

			public const int wrapper_feedback_scroll = 2131361943;

			public const int wrapper_messages = 2131361952;

			public const int wrapper_messages_buttons = 2131361954;
			static Id()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}

			private Id()
			{
			}

			public const int ConfirmPassword = 2131362205;

			public const int CreateButton = 2131362206;

			public const int DetailFragment = 2131362207;

			public const int DrawerLayout = 2131362208;

			public const int Email = 2131362209;

			public const int FirstName = 2131362210;

			public const int Home = 2131362211;

			public const int LoginButton = 2131362212;

			public const int LoyaltyContactAddToTransactionButton = 2131362213;

			public const int LoyaltyContactOfferList = 2131362214;

			public const int LoyaltyContactViewPager = 2131362215;

			public const int Password = 2131362216;

			public const int RecyclerView = 2131362217;

			public const int Username = 2131362218;

			public const int checkBox1 = 2131362219;

			public const int editTextField = 2131362220;

			public const int itemLoyaltyContactTransactionDetailDiscount = 2131362221;

			public const int itemLoyaltyContactTransactionDetailQty = 2131362222;

			public const int itemLoyaltyContactTransactionDetailTitle = 2131362223;

			public const int itemLoyaltyContactTransactionDetailTotal = 2131362224;

			public const int itemLoyaltyContactTransactionDetailTotalAmount = 2131362225;

			public const int itemLoyaltyContactTransactionDetailTotalDescription = 2131362226;

			public const int itemLoyaltyContactTransactionDetailVariant = 2131362227;

			public const int itemLoyaltyContactTransactionSubtitle = 2131362228;

			public const int itemLoyaltyContactTransactionTitle = 2131362229;

			public const int itemQty = 2131362230;

			public const int itemRetailItemImage = 2131362231;

			public const int itemRetailItemName = 2131362232;

			public const int itemRetailItemNumber = 2131362233;

			public const int itemRetailItemStockStock = 2131362234;

			public const int itemRetailItemStockSubtitle = 2131362235;

			public const int itemRetailItemStockTitle = 2131362236;

			public const int license = 2131362237;

			public const int linedescription = 2131362238;

			public const int linediscount = 2131362239;

			public const int linetotal = 2131362240;

			public const int linevariants = 2131362241;

			public const int login_errorlog = 2131362242;

			public const int login_inventory = 2131362243;

			public const int login_settings = 2131362244;

			public const int loyaltyContactDetailFragmentAddress1 = 2131362245;

			public const int loyaltyContactDetailFragmentEmail = 2131362246;

			public const int loyaltyContactDetailFragmentItemPoints = 2131362247;

			public const int loyaltyContactDetailFragmentName = 2131362248;

			public const int loyaltyContactDetailFragmentProfile = 2131362249;

			public const int loyaltyContactDetailFragmentSchemeDescription = 2131362250;

			public const int loyaltyContactSearchFragmentList = 2131362251;

			public const int loyaltyContactSearchFragmentSearchKey = 2131362252;

			public const int loyaltyContactSearchFragmentSearchType = 2131362253;

			public const int loyaltyContactTransactionFragmentList = 2131362254;

			public const int loyalty_contact_coupons = 2131362255;

			public const int loyalty_contact_title = 2131362256;

			public const int menu_add = 2131362257;

			public const int menu_scan_barcode = 2131362258;

			public const int navdrawer_header = 2131362259;

			public const int pos_total_approx = 2131362260;

			public const int pos_total_discount = 2131362261;

			public const int pos_total_items = 2131362262;

			public const int pos_total_pay = 2131362263;

			public const int pos_total_tax = 2131362264;

			public const int pos_total_total = 2131362265;

			public const int retailCartImage = 2131362266;

			public const int retail_scan_lookup_fragment_pager = 2131362267;

			public const int retail_scan_lookup_fragment_tab_layout = 2131362268;

			public const int select_unit_of_measure_fragment_items = 2131362269;

			public const int select_variant_fragment_items = 2131362270;

			public const int suspended_transaction_title = 2131362271;

			public const int textView = 2131362272;

			public const int textView1 = 2131362273;

			public const int textView2 = 2131362274;

			public const int textViewEmail = 2131362275;

			public const int textViewHeader = 2131362276;

			public const int textViewOfferDetails = 2131362277;

			public const int textViewOfferTitle = 2131362278;

			public const int textViewProductName = 2131362279;

			public const int unit_of_measure_name = 2131362280;

			public const int variant_name = 2131362281;

			public const int vertical_navdrawer_icon = 2131362282;

			public const int vertical_navdrawer_subtitle = 2131362283;

			public const int vertical_navdrawer_title = 2131362284;

			public const int tender_line_title = 2131362285;

			public const int tender_line_void = 2131362286;

			public const int SettingsScreenTrainingMode = 2131362287;

			public const int RetailHomeScreenLogoff = 2131362288;

			public const int PaymentAmount = 2131362289;

			public const int PaymentCurrency = 2131362290;

			public const int PaymentCurrencyRate = 2131362291;

			public const int PaymentPayCurrency = 2131362292;

			public const int RetailPosBarcode = 2131362293;

			public const int PluMenuItems = 2131362294;
		}

		public class Integer
		{
			public const int MediumCardWeight = 2131296272;

			public const int MediumSmallCardWeight = 2131296271;

			public const int SmallSmallCardWeight = 2131296270;

			public const int abc_config_activityDefaultDur = 2131296261;

			public const int abc_config_activityShortDur = 2131296262;

			public const int app_bar_elevation_anim_duration = 2131296257;

			public const int bottom_sheet_slide_duration = 2131296258;

			public const int cancel_button_image_alpha = 2131296263;

			public const int default_circle_indicator_orientation = 2131296265;

			public const int default_title_indicator_footer_indicator_style = 2131296266;

			public const int default_title_indicator_line_position = 2131296267;

			public const int default_underline_indicator_fade_delay = 2131296268;

			public const int default_underline_indicator_fade_length = 2131296269;

			public const int design_snackbar_text_max_lines = 2131296256;

			public const int hide_password_duration = 2131296259;

			public const int show_password_duration = 2131296260;

			public const int status_bar_notification_info_maxnum = 2131296264;
			static Integer()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}

			private Integer()
			{
			}
		}

		public class Layout
		{
			public const int abc_action_bar_title_item = 2130903040;

			public const int abc_action_bar_up_container = 2130903041;

			public const int abc_action_bar_view_list_nav_layout = 2130903042;

			public const int abc_action_menu_item_layout = 2130903043;

			public const int abc_action_menu_layout = 2130903044;

			public const int abc_action_mode_bar = 2130903045;

			public const int abc_action_mode_close_item_material = 2130903046;

			public const int abc_activity_chooser_view = 2130903047;

			public const int abc_activity_chooser_view_list_item = 2130903048;

			public const int abc_alert_dialog_button_bar_material = 2130903049;

			public const int abc_alert_dialog_material = 2130903050;

			public const int abc_alert_dialog_title_material = 2130903051;

			public const int abc_dialog_title_material = 2130903052;

			public const int abc_expanded_menu_layout = 2130903053;

			public const int abc_list_menu_item_checkbox = 2130903054;

			public const int abc_list_menu_item_icon = 2130903055;

			public const int abc_list_menu_item_layout = 2130903056;

			public const int abc_list_menu_item_radio = 2130903057;

			public const int abc_popup_menu_header_item_layout = 2130903058;

			public const int abc_popup_menu_item_layout = 2130903059;

			public const int abc_screen_content_include = 2130903060;

			public const int abc_screen_simple = 2130903061;

			public const int abc_screen_simple_overlay_action_mode = 2130903062;

			public const int abc_screen_toolbar = 2130903063;

			public const int abc_search_dropdown_item_icons_2line = 2130903064;

			public const int abc_search_view = 2130903065;

			public const int abc_select_dialog_material = 2130903066;

			public const int BaseDrawerMasterDetailScreen = 2130903067;

			public const int BaseDrawerScreen = 2130903068;

			public const int BaseScreen = 2130903069;

			public const int CashBackScreen = 2130903070;

			public const int CustomerScreen = 2130903071;

			public const int CustomerSearchItem = 2130903072;

			public const int CustomerSearchScreen = 2130903073;

			public const int design_bottom_navigation_item = 2130903074;

			public const int design_bottom_sheet_dialog = 2130903075;

			public const int design_layout_snackbar = 2130903076;

			public const int design_layout_snackbar_include = 2130903077;

			public const int design_layout_tab_icon = 2130903078;

			public const int design_layout_tab_text = 2130903079;

			public const int design_menu_item_action_area = 2130903080;

			public const int design_navigation_item = 2130903081;

			public const int design_navigation_item_header = 2130903082;

			public const int design_navigation_item_separator = 2130903083;

			public const int design_navigation_item_subheader = 2130903084;

			public const int design_navigation_menu = 2130903085;

			public const int design_navigation_menu_item = 2130903086;

			public const int design_text_input_password_icon = 2130903087;

			public const int EditTextDialog = 2130903088;

			public const int ErrorLogItem = 2130903089;

			public const int ErrorLogScreen = 2130903090;

			public const int handy = 2130903091;

			public const int hockeyapp_activity_expiry_info = 2130903092;

			public const int hockeyapp_activity_feedback = 2130903093;

			public const int hockeyapp_activity_login = 2130903094;

			public const int hockeyapp_activity_update = 2130903095;

			public const int hockeyapp_fragment_update = 2130903096;

			public const int hockeyapp_view_feedback_message = 2130903097;

			public const int ListHeaderItem = 2130903098;

			public const int LoginScreen = 2130903099;

			public const int LoyaltyContactCreateScreen = 2130903100;

			public const int LoyaltyContactDetailScreen = 2130903101;

			public const int LoyaltyContactOfferAndCouponItem = 2130903102;

			public const int LoyaltyContactOfferAndCouponScreen = 2130903103;

			public const int LoyaltyContactScreen = 2130903104;

			public const int LoyaltyContactSearchItem = 2130903105;

			public const int LoyaltyContactSearchScreen = 2130903106;

			public const int LoyaltyContactTransactionDetailItem = 2130903107;

			public const int LoyaltyContactTransactionDetailScreen = 2130903108;

			public const int LoyaltyContactTransactionDetailTotalItem = 2130903109;

			public const int LoyaltyContactTransactionItem = 2130903110;

			public const int LoyaltyContactTransactionScreen = 2130903111;

			public const int LoyaltyOrCustomerScreen = 2130903112;

			public const int notification_action = 2130903113;

			public const int notification_action_tombstone = 2130903114;

			public const int notification_media_action = 2130903115;

			public const int notification_media_cancel_action = 2130903116;

			public const int notification_template_big_media = 2130903117;

			public const int notification_template_big_media_custom = 2130903118;

			public const int notification_template_big_media_narrow = 2130903119;

			public const int notification_template_big_media_narrow_custom = 2130903120;

			public const int notification_template_custom_big = 2130903121;

			public const int notification_template_icon_group = 2130903122;

			public const int notification_template_lines_media = 2130903123;

			public const int notification_template_media = 2130903124;

			public const int notification_template_media_custom = 2130903125;

			public const int notification_template_part_chronometer = 2130903126;

			public const int notification_template_part_time = 2130903127;

			public const int NumpadScreen = 2130903128;

			public const int PaymentScreen = 2130903129;

			public const int PluMenuItemScreen = 2130903130;

			public const int PluMenuScreen = 2130903131;

			public const int PosTotal = 2130903132;

			public const int RetailHomeScreen = 2130903133;

			public const int RetailItemCrossSellScreen = 2130903134;

			public const int RetailItemDetailScreen = 2130903135;

			public const int RetailItemLookupDetailScreen = 2130903136;

			public const int RetailItemSearchItem = 2130903137;

			public const int RetailItemSearchScreen = 2130903138;

			public const int RetailItemStockItem = 2130903139;

			public const int RetailItemStockScreen = 2130903140;

			public const int RetailPosDrawerItem = 2130903141;

			public const int RetailPosLoyaltyContactItem = 2130903142;

			public const int RetailPosReturnItem = 2130903143;

			public const int RetailPosReturnScreen = 2130903144;

			public const int RetailPosScreen = 2130903145;

			public const int RetailPosScreenItem = 2130903146;

			public const int RetailScanLookupScreen = 2130903147;

			public const int select_dialog_item_material = 2130903148;

			public const int select_dialog_multichoice_material = 2130903149;

			public const int select_dialog_singlechoice_material = 2130903150;

			public const int SelectItemUnitOfMeasureItem = 2130903151;

			public const int SelectItemUnitOfMeasureScreen = 2130903152;

			public const int SelectVariantItem = 2130903153;

			public const int SelectVariantScreen = 2130903154;

			public const int SettingsScreen = 2130903155;

			public const int showcase_button = 2130903156;

			public const int SignaturePadScreen = 2130903157;

			public const int support_simple_spinner_dropdown_item = 2130903158;

			public const int SuspendedTransactionItem = 2130903159;

			public const int SuspendedTransactionsScreen = 2130903160;

			public const int Tablet_BaseScreen = 2130903161;

			public const int TabletBaseDrawerMasterDetailScreen = 2130903162;

			public const int TenderLineItem = 2130903163;

			public const int TenderLineScreen = 2130903164;

			public const int zxingscanneractivitylayout = 2130903165;

			public const int zxingscannerfragmentlayout = 2130903166;
			static Layout()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}

			private Layout()
			{
			}

			public const int AutocompleteListItem = 2130903167;

			public const int DialogEditText = 2130903168;

			public const int ItemLoyaltyContactTransaction = 2130903169;

			public const int ItemLoyaltyContactTransactionDetail = 2130903170;

			public const int ItemLoyaltyContactTransactionDetailTotal = 2130903171;

			public const int ItemRetailItemSearch = 2130903172;

			public const int ItemRetailItemStock = 2130903173;

			public const int Login = 2130903174;

			public const int LoyaltyContactCreate = 2130903175;

			public const int LoyaltyContactListItem = 2130903176;

			public const int LoyaltyContactOfferAndCouponHeader = 2130903177;

			public const int LoyaltyContact_Detail_Fragment = 2130903178;

			public const int LoyaltyContact_Fragment = 2130903179;

			public const int LoyaltyContact_OfferAndCoupon_Fragment = 2130903180;

			public const int LoyaltyContact_Search_Fragment = 2130903181;

			public const int LoyaltyContact_Transaction_Fragment = 2130903182;

			public const int PickListItem = 2130903183;

			public const int SimpleSpinnerDropDownItem = 2130903184;

			public const int SimpleSpinnerItem = 2130903185;

			public const int drawer_layout = 2130903186;

			public const int drawer_layout_phone = 2130903187;

			public const int drawer_layout_tablet = 2130903188;

			public const int list_item_drawer_main = 2130903189;

			public const int list_item_drawer_section = 2130903190;

			public const int list_item_loyalty_contact = 2130903191;

			public const int list_item_payment = 2130903192;

			public const int list_item_retail_cart = 2130903193;

			public const int list_item_suspended_transaction = 2130903194;

			public const int list_item_unit_of_measure = 2130903195;

			public const int list_item_variant = 2130903196;

			public const int pos_total_fragment = 2130903197;

			public const int retail_scan_lookup_fragment = 2130903198;

			public const int select_unit_of_measure_fragment = 2130903199;

			public const int select_variant_fragment = 2130903200;
		}

		public class Menu
		{
			public const int CreateLoyaltyContactMenu = 2131558400;

			public const int CurrencyMenu = 2131558401;

			public const int FeedbackMenu = 2131558402;

			public const int LineDiscountMenu = 2131558403;

			public const int LoginMenu = 2131558404;

			public const int OpenInventoryMenu = 2131558405;

			public const int RetailHomeMenu = 2131558406;

			public const int RetailItemSearchMenu = 2131558407;

			public const int RetailPosMenu = 2131558408;

			public const int ScanBarcodeMenu = 2131558409;

			public const int SendErrorLogMenu = 2131558410;

			public const int TenderLineMenu = 2131558411;
			static Menu()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}

			private Menu()
			{
			}

			public const int addButtonMenu = 2131558412;

			public const int login = 2131558413;

			public const int login_inventory = 2131558414;

			public const int scanBarcodeButtonMenu = 2131558415;
		}

		public class Color
		{
			public const int backgroundgray = 2131034112;

			public const int colorPrimary = 2131034113;

			public const int half_transparent_white = 2131034114;

			public const int item_stock_not_available = 2131034115;

			public const int item_stock_ok = 2131034116;

			public const int light_grey = 2131034117;

			public const int lsPosActionBarBackgroundColor = 2131034118;

			public const int lsPosActionBarSelectedTabColor = 2131034119;

			public const int lsPosActionBarTabColor = 2131034120;

			public const int lsPosBackgroundColor = 2131034121;

			public const int menu_control_highlight = 2131034122;

			public const int primary = 2131034123;

			public const int sale_line = 2131034124;

			public const int sale_line_voided = 2131034125;

			public const int white = 2131034126;
		}

		public class Dimension
		{
			public const int dimen_xxsmall = 2131099648;

			public const int divider_height_regular = 2131099649;

			public const int drawer_margin_min = 2131099650;

			public const int drawer_width_max = 2131099651;

			public const int splashscreen_margin = 2131099652;
		}

		public class Drawable
		{
			public const int displaybox_bg_highlight = 2130837504;

			public const int displaybox_bg_highlight_voided = 2130837505;

			public const int icon_cash_white = 2130837506;

			public const int icon_factor_white = 2130837507;

			public const int icon_list_white = 2130837508;

			public const int icon_pause_white = 2130837509;

			public const int icon_returns_white = 2130837510;

			public const int icon_search_white = 2130837511;

			public const int icon_trash_white = 2130837512;

			public const int imgNoImage = 2130837513;

			public const int splashscreen = 2130837514;
		}

		public class Style
		{
			public const int posShowcaseStyle = 2131623936;
		}
	}
}
#pragma warning restore 1591
