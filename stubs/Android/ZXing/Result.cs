// Stand-in for ZXing.Net.Mobile's ZXing.Result: a scanned barcode's text.
namespace ZXing
{
    public sealed class Result
    {
        internal Result(string text)
        {
            Text = text;
        }

        public string Text { get; }
    }
}
