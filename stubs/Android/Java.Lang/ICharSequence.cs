// Stand-in for Mono.Android's Java.Lang.ICharSequence: text handed to Android.
namespace Java.Lang
{
    public interface ICharSequence
    {
        string ToString();
    }
}
