// Stand-in for Mono.Android's Android.Graphics.Shader.
namespace Android.Graphics
{
    public class Shader : Java.Lang.Object
    {
        public enum TileMode
        {
            Clamp = 0
        }
    }
}
