// Stand-in for Mono.Android's Android.Content.Res.Resources: strings, dimensions and the configuration, read from the
// app's Resources folder by the name of the Resource constant.
using System;
using Android.Runtime;
using Android.Util;

namespace Android.Content.Res
{
    public class Resources : Java.Lang.Object
    {
        private readonly ResourceTable table;

        internal Resources(ResourceTable table)
        {
            this.table = table;
        }

        public Configuration Configuration { get; private set; } = new Configuration();

        public DisplayMetrics DisplayMetrics { get; private set; } = new DisplayMetrics();

        public string GetString(int id)
        {
            return table.GetString(id);
        }

        public string GetString(int id, params object[] formatArgs)
        {
            // Uses .NET composite formatting ({0}), whereas Android formats with Java's
            // String.format (%1$s), so the same resource string is filled in differently.
            return string.Format(table.GetString(id), formatArgs);
        }

        public int GetDimensionPixelSize(int id)
        {
            return table.GetDimensionPixelSize(id, DisplayMetrics.Density);
        }

        public void UpdateConfiguration(Configuration config, DisplayMetrics metrics)
        {
            Configuration = config;
            DisplayMetrics = metrics;
        }

        public class NotFoundException : Exception
        {
            public NotFoundException(string message) : base(message)
            {
            }
        }
    }
}
