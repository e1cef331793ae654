/*
 * Nested static helper classes collect Android support code for the point-of-sale screens: fixed
 * constants, image decoding and clearing, a round-cropped drawable, device and package queries,
 * logging, layout inflation, network checks, stored preferences, page-swipe animation, broadcasts,
 * decimal-format and locale handling, and the list of camera barcode formats. PreferenceUtils is
 * the one piece shared by the others: every read and write goes through a single private
 * preferences file. DecimalUtils and LocaleUtils keep their values both in that file and in static
 * fields or process-wide state. Image decoding and view inflation both retry once after a forced
 * garbage collection. Decoding returns null on a second failure; inflation rethrows.
 */
using Android.App;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Content.PM;
using System.Collections.Generic;
using Android.Graphics.Drawables;
using Android.Graphics;
using Android.Util;
using Java.Security;
using Java.Util;
using Android.Content.Res;
using Android.Content;
using Android.Media;
using Android.Graphics.Drawables.Shapes;
using System;
using System.Threading.Tasks;
using Android.Net;
using Android.Provider;
using Android.Support.V4.View;

namespace Presentation.Utils
{
    public class Utils
    {
        /// <summary>
        /// Values are const, so the compiler copies them into every call site. Changing one means
        /// recompiling every assembly that reads it.
        /// </summary>
        public class Settings
        {
            public const bool TrainingMode = false;
            public const bool ContinuousScanning = false;
            public const string StoreId = "S0001";
            public const string TerminalId = "P0032";
            public const int UpdateFrequency = 60;
            public const int BatchSize = 10000;
            public const bool FullReplication = true;
            public const int Timeout = 20;
        }

        /// <summary>
        /// Key strings for Bundle and Intent extras; each value equals its name. The sending and
        /// receiving screens must use the same constant, or the receiver reads the extra's default.
        /// </summary>
        public class BundleUtils
        {
            public const string NumpadMode = "NumpadMode";
            public const string NumpadDefaultAmount = "NumpadDefaultAmount";
            public const string NumpadTitle = "NumpadTitle";
            public const string NumpadPrompt = "NumpadPrompt";
            public const string NumpadMax = "NumpadMax";
            public const string NumpadResult = "NumpadResult";
            public const string NumpadCurrency = "NumpadCurrency";

            // RetailItem
            public const string RetailItemId = "RetailItemId";
            public const string RetailItemVariantId = "RetailItemVariantId";
            public const string VariantMode = "VariantMode";
            public const string RetailItemQty = "RetailItemQty";
            public const string RetailItemUomId = "RetailItemUomId";
            public const string SearchMode = "SearchMode";
            public const string RetailItemInventory = "RetailItemInventory";
            public const string RetailItemDescription = "RetailItemDescription";
            public const string RetailItem = "RetailItem";

            // Line
            public const string SaleLineId = "SaleLineId";

            // Coupons
            public const string ShowCoupons = "ShowCoupons";

            // Contact and Loyalty
            public const string LoyaltyContactPhoneNumber = "LoyaltyContactPhoneNumber";
            public const string LoyaltyContactCardId = "LoyaltyContactCardId";
            public const string LoyaltyContactTransaction = "LoyaltyContactTransaction";

            // RetailItem Return by receipt
            public const string ReturnByReceiptTransaction = "ReturnByReceiptTransaction";

            // Main
            public const string HasInitialized = "HasInitialized";
            public const string TransactionId = "TransactionId";
            public const string Logoff = "Logoff";
            public const string DoLogin = "DoLogin";
            public const string StaffId = "StaffId";
            public const string Password = "Password";
        }

        public class ImageUtils
        {
            /// <summary>
            /// Lock object shared by every DecodeImage call, including those made through
            /// DecodeImageAsync, so at most one decode runs at a time across threads.
            /// </summary>
            static object locker = new object();

            /// <summary>
            /// Releases an ImageView's bitmap and then shows the placeholder image. The view is
            /// made visible and gets the placeholder whether or not it held a BitmapDrawable. The
            /// bitmap is recycled, so nothing else may still be drawing that bitmap.
            /// </summary>
            public static void ClearImageView (ImageView image)
            {
                // Read before anything is cleared; the `as` cast yields null for other drawable
                // types, and for those only the placeholder is set.
                BitmapDrawable drawable = image.Drawable as BitmapDrawable;

                image.DestroyDrawingCache();
                image.Visibility = ViewStates.Visible;

                if (drawable != null)
                {
                    if (drawable.Bitmap != null)
                    {
                        drawable.Bitmap.Recycle();
                    }


                    // Detaching the callback stops the drawable from holding the view once it is
                    // disposed; the view's own reference is dropped two lines later.
                    drawable.SetCallback(null);
                    drawable.InvalidateSelf();
                    image.InvalidateDrawable(drawable);
                    drawable.Dispose();

                    image.SetImageDrawable(null);
                    image.Invalidate();
                }

                // Set Placeholder
                image.SetImageResource(Resource.Drawable.imgNoImage);
            }

            /// <summary>
            /// Decodes base64 text into a Bitmap. It returns null for null or empty input, and when
            /// the decoded bytes are not an image BitmapFactory gives null. If decoding throws, the
            /// method retries once with tryAgain false; a second exception returns null rather than
            /// propagating.
            /// </summary>
            public static Bitmap DecodeImage(string decodeString, bool tryAgain = true)
            {
                // Monitor locks are re-entrant, so the retry call from the catch block takes this
                // same lock again on the same thread without blocking.
                lock (locker)
                {
                    try
                    {
                        if (!string.IsNullOrEmpty(decodeString))
                        {
                            byte[] image = Base64.Decode(decodeString, Base64Flags.Default);
                            return BitmapFactory.DecodeByteArray(image, 0, image.Length);
                        }

                        return null;
                    }
                    catch (Exception)
                    {
                        //if we run out of memory, collect the garbage and then run it again and pass tryAgain false if it still kills us
                        GC.Collect();
                        return tryAgain ? DecodeImage(decodeString, false) : null;
                    }
                }
            }

            /// <summary>
            /// Runs DecodeImage on a thread-pool thread, so it shares the same lock, retry and null
            /// results; callers must touch views only after awaiting.
            /// </summary>
            public static async Task<Bitmap> DecodeImageAsync(string decodeString)
            {
                return await Task<Bitmap>.Run(() => { 
                    return DecodeImage(decodeString);
                });
            }

            /// <summary>
            /// With SrcAtop, the color is painted only where the target drawable has alpha, keeping
            /// its shape and transparency. This tints an icon in a single color.
            /// </summary>
            public static ColorFilter GetColorFilter(Color color)
            {
                return new PorterDuffColorFilter(color, PorterDuff.Mode.SrcAtop);
            }

            /// <summary>
            /// Draws a bitmap clipped to a circle (or ellipse) through a shader, so no cropped copy
            /// of the bitmap is created.
            /// </summary>
            public class CircleDrawable : Drawable
            {
                private Bitmap bmp;
                private BitmapShader bmpShader;
                private Paint paint;
                private RectF oval;

                public CircleDrawable(Bitmap bmp)
                {
                    this.bmp = bmp;
                    // A BitmapShader with no local matrix maps the bitmap at its own pixel size
                    // from the canvas origin. Clamp repeats the edge pixels wherever the oval
                    // reaches past the bitmap.
                    bmpShader = new BitmapShader(bmp, Shader.TileMode.Clamp, Shader.TileMode.Clamp);
                    paint = new Paint() { AntiAlias = true };
                    paint.SetShader(bmpShader);
                    oval = new RectF();
                }

                public override void Draw(Canvas canvas)
                {
                    canvas.DrawOval(oval, paint);
                }

                /// <summary>
                /// Fits the largest centered square into the new bounds, using only their width and
                /// height. Example: bounds 200 wide by 100 high give x = 50, y = 0 and an oval (50,
                /// 0, 150, 100), a 100-pixel circle. Square bounds give x = y = 0 and a full-size
                /// circle.
                /// </summary>
                protected override void OnBoundsChange(Rect bounds)
                {
                    base.OnBoundsChange(bounds);
                    int x = 0;
                    int y = 0;

                    if (bounds.Width() > bounds.Height())
                    {
                        x = (bounds.Width() - bounds.Height()) / 2;
                    }
                    else
                    {
                        y = (bounds.Height() - bounds.Width()) / 2;
                    }

                    oval.Set(x, y, bounds.Width() - x, bounds.Height() - y);
                }

                /// <summary>
                /// Reporting the bitmap's size lets a wrap-content view give bounds that match the
                /// bitmap, so the shader's unscaled image lines up with the oval.
                /// </summary>
                public override int IntrinsicWidth
                {
                    get { return bmp.Width; }
                }

                public override int IntrinsicHeight
                {
                    get { return bmp.Height; }
                }

                public override void SetAlpha(int alpha)
                {
                }

                public override int Opacity
                {
                    // PixelFormat.Translucent: the corners around the circle are transparent.
                    get { return -3; }
                }

                public override void SetColorFilter(ColorFilter cf)
                {
                }
            }
        }

        public class DeviceUtils
        {
            /// <summary>
            /// Builds the text "POS" + device id + "+" + terminal id and passes it to the core
            /// Encryption.Encrypt. The result is cut to at most 80 characters; for example, a
            /// 120-character result keeps its first 80. The same device and terminal id give the
            /// same input text.
            /// </summary>
            public static string GetUniqueId(ContentResolver contentResolver, string terminalId)
            {
                string encrypt = MelriVik.Mobile.POS.Core.Domain.Utils.Encryption.Encrypt("POS" + GetDeviceId(contentResolver) + "+" + terminalId);
                if (encrypt.Length <= 80)
                {
                    return encrypt;
                }
                return encrypt.Substring(0, 80);
            }

            public static string GetDeviceId (ContentResolver contentResolver)
            {
                // Reads the platform's ANDROID_ID secure setting through the given resolver.
                return Android.Provider.Settings.Secure.GetString(contentResolver, Android.Provider.Settings.Secure.AndroidId);
            }
        }

        public class AppUtils
        {
            /// <summary>
            /// GetPackageInfo throws when the package is not installed; any exception is treated as
            /// not installed, so a failing package manager also yields false.
            /// </summary>
            public static bool IsPackageInstalled(string packagename, Context context)
            {
                PackageManager pm = context.PackageManager;
                try
                {
                    pm.GetPackageInfo(packagename, PackageInfoFlags.Activities);
                    return true;
                }
                catch (Exception)
                {
                    return false;
                }
            }
        }

        public class LogUtils
        {
            public static void Log(string text)
            {
                // Debug level with one fixed tag, so all output from this helper can be filtered
                // by that tag.
                Android.Util.Log.Debug("MelriVik POS Log", text);
            }
        }

        public class ViewUtils
        {
            /// <summary>
            /// Inflates without attaching (attachToRoot false): root only supplies layout
            /// parameters, and the caller must add the returned view itself. After one failed
            /// attempt the method collects garbage and retries; a second failure rethrows the
            /// original exception instead of returning null.
            /// </summary>
            public static View Inflate(LayoutInflater inflater, int resourceId, ViewGroup root = null, bool tryAgain = true)
            {
                try
                {
                    return inflater.Inflate(resourceId, root, false);
                }
                catch (Exception)
                {
                    //if we run out of memory, collect the garbage and then run it again and pass tryAgain false if it still kills us
                    if (tryAgain)
                    {
                        GC.Collect();
                        return Inflate(inflater, resourceId, root, false);
                    }
                    else
                    {
                        throw;
                    }
                }
            }
        }

        public class NetworkUtils
        {
            /// <summary>
            /// Reports true only when an active default network exists and its state is Connected.
            /// No active network, a Connecting state, or any exception from the service lookup all
            /// give false.
            /// </summary>
            public static bool NetworkIsOnline(Context context)
            {
                var isOnline = false;
                try
                {
                    ConnectivityManager cm = (ConnectivityManager)context.GetSystemService(Context.ConnectivityService);
                    NetworkInfo netInfo = cm.ActiveNetworkInfo;
                    if (netInfo != null && netInfo.GetState() == NetworkInfo.State.Connected)
                    {
                        isOnline = true;
                    }
                }
                catch (Exception)
                {
                    isOnline = false;
                }
                return isOnline;
            }
        }

        public class PreferenceUtils
        {
            /// <summary>
            /// Name of the single private preferences file that every method below opens.
            /// </summary>
            private static string myPrefs = "LsAndroidLibraryPrefs";

            /// <summary>
            /// Key names for entries in the preferences file; values equal the names.
            /// </summary>
            public const string TrainingMode = "TrainingMode";
            public const string ContinuousScanning = "ContinuousScanning";
            public const string StoreId = "StoreId";
            public const string TerminalId = "TerminalId";
            public const string UpdateFrequency = "UpdateFrequency";
            public const string BatchSize = "BatchSize";
            public const string Url = "Url";
            public const string Timeout = "Timeout";
            public const string SettingsAreShown = "SettingsAreShown";
            public const string LastReplication = "LastReplication";
            public const string FullReplicationDone = "FullReplicationDone";
            public const string StaffLoggedIn = "StaffLoggedIn";
            public const string SavedLocale = "SavedLocale";
            public const string DecimalFormat = "DecimalFormat";

            /// <summary>
            /// Each getter reopens the file by name and returns defaultValue when the key is
            /// absent. Reading a key through a getter of a different type than the one that wrote
            /// it makes SharedPreferences throw a ClassCastException.
            /// </summary>
            public static bool GetBool(Context context, string key, bool defaultValue = false)
            {
                ISharedPreferences prefs = context.GetSharedPreferences(myPrefs, FileCreationMode.Private);
                return prefs.GetBoolean(key, defaultValue);
            }

            public static void SetBool(Context context, string key, bool value)
            {
                ISharedPreferencesEditor prefsEditor = context.GetSharedPreferences(myPrefs, FileCreationMode.Private).Edit();
                prefsEditor.PutBoolean(key, value);
                // Commit writes to disk synchronously before returning; its success flag is
                // ignored.
                prefsEditor.Commit();
            }

            public static string GetString(Context context, string key, string defaultValue = "")
            {
                ISharedPreferences prefs = context.GetSharedPreferences(myPrefs, FileCreationMode.Private);
                return prefs.GetString(key, defaultValue);
            }

            public static void SetString(Context context, string key, string value)
            {
                ISharedPreferencesEditor prefsEditor = context.GetSharedPreferences(myPrefs, FileCreationMode.Private).Edit();
                prefsEditor.PutString(key, value);
                prefsEditor.Commit();
            }

            public static int GetInt(Context context, string key, int defaultValue = 0)
            {
                ISharedPreferences prefs = context.GetSharedPreferences(myPrefs, FileCreationMode.Private);
                return prefs.GetInt(key, defaultValue);
            }

            public static void SetInt(Context context, string key, int value)
            {
                ISharedPreferencesEditor prefsEditor = context.GetSharedPreferences(myPrefs, FileCreationMode.Private).Edit();
                prefsEditor.PutInt(key, value);
                prefsEditor.Commit();
            }

            public static long GetLong(Context context, string key, long defaultValue = 0)
            {
                ISharedPreferences prefs = context.GetSharedPreferences(myPrefs, FileCreationMode.Private);
                return prefs.GetLong(key, defaultValue);
            }

            public static void SetLong(Context context, string key, long value)
            {
                ISharedPreferencesEditor prefsEditor = context.GetSharedPreferences(myPrefs, FileCreationMode.Private).Edit();
                prefsEditor.PutLong(key, value);
                prefsEditor.Commit();
            }

            /// <summary>
            /// Removing an absent key is a no-op; after removal, getters return their defaults.
            /// </summary>
            public static void Remove(Context context, string key)
            {
                ISharedPreferencesEditor prefsEditor = context.GetSharedPreferences(myPrefs, FileCreationMode.Private).Edit();
                prefsEditor.Remove(key);
                prefsEditor.Commit();
            }
        }

        public class ViewPagerUtils
        {
            public class ZoomOutPageTransformer : Java.Lang.Object, ViewPager.IPageTransformer
            {
                private const float MIN_SCALE = 0.85f;
                private const float MIN_ALPHA = 0.5f;

                /// <summary>
                /// position is the page's offset from the centered page: 0 is centered, -1 is one
                /// page to the left and 1 is one page to the right. Pages outside [-1, 1] are only
                /// made transparent; their scale and translation are left as they were.
                /// </summary>
                public void TransformPage(View page, float position)
                {
                    int pageWidth = page.Width;
                    int pageHeight = page.Height;

                    if (position < -1)
                    { // [-Infinity,-1)
                        page.Alpha = 0;
                    }
                    else if (position <= 1)
                    { // [-1,1]
                        // Modify the default slide transition to shrink the page as well
                        float scaleFactor = Math.Max(MIN_SCALE, 1 - Math.Abs(position));
                        // Example at position 0.1: scaleFactor = max(0.85, 0.9) = 0.9, so each
                        // margin is 5% of the page's height or width. Once the absolute position
                        // reaches 0.15 the scale stays at MIN_SCALE.
                        float vertMargin = pageHeight * (1 - scaleFactor) / 2;
                        float horzMargin = pageWidth * (1 - scaleFactor) / 2;
                        if (position < 0)
                        {
                            // A page to the left is shifted right, and one to the right is shifted
                            // left, pulling the shrunk pages back toward the center so the gap
                            // between them stays narrow.
                            page.TranslationX = (horzMargin - vertMargin / 2);
                        }
                        else
                        {
                            page.TranslationX = (-horzMargin + vertMargin / 2);
                        }

                        // Scale the page down (between MIN_SCALE and 1)
                        page.ScaleX = scaleFactor;
                        // Alpha maps scale 0.85 to 1 onto alpha 0.5 to 1. Example: scale 0.9 gives
                        // 0.5 + (0.05 / 0.15) * 0.5 ≈ 0.67.
                        page.ScaleY = scaleFactor;

                        // Fade the page relative to its size.
                        page.Alpha = (MIN_ALPHA + (((scaleFactor - MIN_SCALE) / (1 - MIN_SCALE)) * (1 - MIN_ALPHA)));
                    }
                    else
                    { // (1,+Infinity]
                        // This page is way off-screen to the right.
                        page.Alpha = 0;
                    }
                }
            }
        }

        public class BroadcastUtils
        {
            /// <summary>
            /// Action strings for app-wide intents; the values are long prefixed names, so they do
            /// not clash with actions from other apps.
            /// </summary>
            public const string TransactionUpdated = "Com.Melrivik.Omni.Pos.TransactionUpdated";
            public const string RetailItemAddedToTransaction = "Com.Melrivik.Omni.Pos.RetailItemAddedToTransaction";
            public const string Logoff = "Com.Melrivik.Omni.Pos.Logoff";

            public const string Motorola_TC55_Scanner = "MelriVik.Moto.TC55";

            /// <summary>
            /// Builds a new array on each get, holding the three app actions plus the scanner
            /// action, so a caller changing it does not affect others.
            /// </summary>
            public static string[] BroadcastActions
            {
                get
                {
                    return new string[]
                    {
                        TransactionUpdated,
                        RetailItemAddedToTransaction,
                        Logoff,
                        Motorola_TC55_Scanner,
                    };
                }
            }

            /// <summary>
            /// Sends an implicit broadcast with only an action, no extras and no target package.
            /// Receivers registered for that action get it, and they must read any state they need
            /// from elsewhere.
            /// </summary>
            public static void SendBroadcast(Context context, string action)
            {
                Intent intent = new Intent();
                intent.SetAction(action);
                context.SendBroadcast(intent);
            }
        }

        public class DecimalUtils
        {
            /// <summary>
            /// Cached in a static field, so after the first load each later Get is served without
            /// reading preferences until SetDecimalFormat changes it.
            /// </summary>
            private static MelriVik.Mobile.POS.Core.Domain.Utils.Utils.DecimalUtils.DecimalFormat decimalFormat;

            /// <summary>
            /// While the cache equals Undefined, loads the stored int using Undefined as the
            /// default. If nothing usable is stored, it saves Regular through SetDecimalFormat,
            /// which also sets the cache, so the method returns Regular.
            /// </summary>
            public static MelriVik.Mobile.POS.Core.Domain.Utils.Utils.DecimalUtils.DecimalFormat GetDecimalFormat(Context context)
            {
                if (decimalFormat == MelriVik.Mobile.POS.Core.Domain.Utils.Utils.DecimalUtils.DecimalFormat.Undefined)
                {
                    decimalFormat = (MelriVik.Mobile.POS.Core.Domain.Utils.Utils.DecimalUtils.DecimalFormat)PreferenceUtils.GetInt(context, PreferenceUtils.DecimalFormat, (int)MelriVik.Mobile.POS.Core.Domain.Utils.Utils.DecimalUtils.DecimalFormat.Undefined);

                    if (decimalFormat == MelriVik.Mobile.POS.Core.Domain.Utils.Utils.DecimalUtils.DecimalFormat.Undefined)
                    {
                        SetDecimalFormat(context, MelriVik.Mobile.POS.Core.Domain.Utils.Utils.DecimalUtils.DecimalFormat.Regular);
                    }
                }
                return decimalFormat;
            }

            /// <summary>
            /// Updates the cache first and then saves the enum as an int in preferences, so later
            /// Gets and later app starts see the same value.
            /// </summary>
            public static void SetDecimalFormat(Context context, MelriVik.Mobile.POS.Core.Domain.Utils.Utils.DecimalUtils.DecimalFormat newDecimalFormat)
            {
                decimalFormat = newDecimalFormat;
                PreferenceUtils.SetInt(context, PreferenceUtils.DecimalFormat, (int)decimalFormat);
            }
        }

        public class LocaleUtils
        {
            /// <summary>
            /// Built on first read of SupportedLanguages unless a list was assigned earlier.
            /// </summary>
            private static List<Language> supportedLanguages;

            public class Language
            {
                public string Code { get; set; }
                public string Name { get; set; }
            }

            /// <summary>
            /// The setter replaces the whole list; DefaultLanguage then reads the new list's first
            /// entry, and an empty list makes it throw.
            /// </summary>
            public static List<Language> SupportedLanguages
            {
                get
                {
                    if (supportedLanguages == null)
                    {
                        supportedLanguages = new List<Language>()
                        {
                            new Language() { Code = "en", Name = "English" },
                            new Language() { Code = "cs", Name = "Čeština" },
                            new Language() { Code = "de", Name = "Deutsch" },
                            new Language() { Code = "pl", Name = "Polnisch" },
                        };
                    }

                    return supportedLanguages;
                }
                set
                {
                    supportedLanguages = value;
                }
            }

            public static Language DefaultLanguage
            {
                get
                {
                    return SupportedLanguages[0];
                }
            }

            /// <summary>
            /// Uses the saved language, or else the current default locale's language, and applies
            /// it. SetLocale also saves that language, so after this call IsLanguageSet returns
            /// true even if the user never chose one.
            /// </summary>
            public static void OnCreate(Context context)
            {
                var lang = GetPersistedData(context, Locale.Default.Language);
                SetLocale(context, lang);
            }

            /// <summary>
            /// Same as the other overload, but falls back to the given code when no language is
            /// saved.
            /// </summary>
            public static void OnCreate(Context context, string defaultLanguage)
            {
                var lang = GetPersistedData(context, defaultLanguage);
                SetLocale(context, lang);
            }

            public static bool IsLanguageSet(Context context)
            {
                return !string.IsNullOrEmpty(PreferenceUtils.GetString(context, PreferenceUtils.SavedLocale, string.Empty));
            }

            /// <summary>
            /// Returns the saved code, or the current default locale's language, without saving or
            /// applying anything.
            /// </summary>
            public static string GetLanguage(Context context)
            {
                return GetPersistedData(context, Locale.Default.Language);
            }

            public static void SetLocale(Context context, string language)
            {
                Persist(context, language);

                // Update the app layout
                UpdateResources(context, language);
            }

            /// <summary>
            /// Only forgets the saved choice; Locale.Default and the loaded resources keep the
            /// current language until SetLocale or OnCreate runs again.
            /// </summary>
            public static void ClearLocale(Context context)
            {
                PreferenceUtils.Remove(context, PreferenceUtils.SavedLocale);
            }

            static string GetPersistedData(Context context, string defaultLanguage)
            {
                return PreferenceUtils.GetString(context, PreferenceUtils.SavedLocale, defaultLanguage);
            }

            static void Persist(Context context, string language)
            {
                PreferenceUtils.SetString(context, PreferenceUtils.SavedLocale, language);
            }

            static void UpdateResources(Context context, string language)
            {
                // Sets the process-wide Java default locale, which affects all later default
                // formatting. It then changes the context's Configuration object in place and
                // applies it to that context's resources.
                var locale = new Locale(language);
                Locale.Default = locale;

                var resources = context.Resources;

                Configuration config = resources.Configuration;
                config.Locale = locale;

                resources.UpdateConfiguration(config, resources.DisplayMetrics);
            }
        }

        public class CameraBarcodeScannerUtils
        {
            /// <summary>
            /// Returns a new list on each call: the EAN-8, EAN-13, Code 39, Code 93 and Code 128
            /// linear formats plus QR codes. The camera scanner recognises only formats in this
            /// list.
            /// </summary>
            public static List<ZXing.BarcodeFormat> GetSupportedBarcodeFormats()
            {
                var supportedBarcodeFormats = new List<ZXing.BarcodeFormat>();

                supportedBarcodeFormats.Add(ZXing.BarcodeFormat.EAN_8);
                supportedBarcodeFormats.Add(ZXing.BarcodeFormat.EAN_13);
                supportedBarcodeFormats.Add(ZXing.BarcodeFormat.CODE_39);
                supportedBarcodeFormats.Add(ZXing.BarcodeFormat.CODE_93);
                supportedBarcodeFormats.Add(ZXing.BarcodeFormat.CODE_128);
                supportedBarcodeFormats.Add(ZXing.BarcodeFormat.QR_CODE);

                return supportedBarcodeFormats;
            }
        }
    }
}
