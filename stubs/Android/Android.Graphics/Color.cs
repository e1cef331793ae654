// Stand-in for Mono.Android's Android.Graphics.Color: an ARGB colour value.
namespace Android.Graphics
{
    public struct Color
    {
        private readonly int argb;

        public Color(int argb)
        {
            this.argb = argb;
        }

        public static implicit operator int(Color color)
        {
            return color.argb;
        }
    }
}
