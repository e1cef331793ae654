// Stand-in for Mono.Android's Android.Graphics.Paint.
namespace Android.Graphics
{
    public class Paint : Java.Lang.Object
    {
        public bool AntiAlias { get; set; }

        /// <summary>
        /// Keeps no shader, unlike Android's Paint.
        /// </summary>
        public Shader SetShader(Shader shader)
        {
            return shader;
        }
    }
}
