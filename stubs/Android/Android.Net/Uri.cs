// Stand-in for Mono.Android's Android.Net.Uri.
namespace Android.Net
{
    public sealed class Uri : Java.Lang.Object
    {
        private readonly string text;

        private Uri(string text)
        {
            this.text = text;
        }

        public static Uri FromParts(string scheme, string ssp, string fragment)
        {
            // Unlike Android, ssp and fragment stay unencoded.
            return new Uri(scheme + ":" + ssp + (fragment == null ? "" : "#" + fragment));
        }

        public override string ToString()
        {
            return text;
        }
    }
}
