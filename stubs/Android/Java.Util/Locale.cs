// Stand-in for Mono.Android's Java.Util.Locale: a language code and the process-wide default locale.
namespace Java.Util
{
    public class Locale : Java.Lang.Object
    {
        public Locale(string language)
        {
            Language = language;
        }

        public static Locale Default { get; set; } = new Locale("en");

        public string Language { get; }
    }
}
