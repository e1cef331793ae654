// Stand-in for Mono.Android's Android.Widget.ArrayAdapter: a list of items shown as text.
namespace Android.Widget
{
    public abstract class ArrayAdapter : Java.Lang.Object, ISpinnerAdapter
    {
        public abstract int Count { get; }

        internal abstract string ItemText(int position);
    }
}
