// Stand-in for Mono.Android's Java.Lang.String: a string as an ICharSequence.
namespace Java.Lang
{
    public sealed class String : Object, ICharSequence
    {
        private readonly string value;

        public String(string value)
        {
            this.value = value;
        }

        public override string ToString()
        {
            return value;
        }
    }
}
