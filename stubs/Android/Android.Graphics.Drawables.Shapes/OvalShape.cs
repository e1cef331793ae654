// Stand-in for Mono.Android's Android.Graphics.Drawables.Shapes namespace: Utils.cs imports it but calls nothing from it.
namespace Android.Graphics.Drawables.Shapes
{
    public class OvalShape : Java.Lang.Object
    {
    }
}
