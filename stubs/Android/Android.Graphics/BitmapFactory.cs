// Stand-in for Mono.Android's Android.Graphics.BitmapFactory.
using System;

namespace Android.Graphics
{
    public static class BitmapFactory
    {
        public static Bitmap DecodeByteArray(byte[] data, int offset, int length)
        {
            // Never null, unlike Android for undecodable bytes.
            return new Bitmap(new ArraySegment<byte>(data, offset, length).ToArray());
        }
    }
}
