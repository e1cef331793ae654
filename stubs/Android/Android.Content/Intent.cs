// Stand-in for Mono.Android's Android.Content.Intent: the activity class or action to start, flags, data and extras.
using System;
using Android.OS;

namespace Android.Content
{
    public class Intent : Java.Lang.Object
    {
        private Bundle extras;

        public Intent()
        {
        }

        public Intent(string action)
        {
            Action = action;
        }

        /// <summary>
        /// The context is ignored and only the class is kept, whereas Android also takes the
        /// package name from the context.
        /// </summary>
        public Intent(Context packageContext, Type type)
        {
            Component = type;
        }

        public string Action { get; set; }

        public ActivityFlags Flags { get; set; }

        public Android.Net.Uri Data { get; private set; }

        public Bundle Extras => extras == null ? null : new Bundle(extras);

        internal Type Component { get; private set; }

        public Intent SetClass(Context packageContext, Type type)
        {
            Component = type;
            return this;
        }

        public Intent SetAction(string action)
        {
            Action = action;
            return this;
        }

        public Intent SetData(Android.Net.Uri data)
        {
            Data = data;
            return this;
        }

        public Intent AddFlags(ActivityFlags flags)
        {
            Flags |= flags;
            return this;
        }

        public Intent PutExtra(string name, string value)
        {
            Bundle().PutString(name, value);
            return this;
        }

        public Intent PutExtra(string name, int value)
        {
            Bundle().PutInt(name, value);
            return this;
        }

        public Intent PutExtra(string name, bool value)
        {
            Bundle().PutBoolean(name, value);
            return this;
        }

        public Intent PutExtras(Bundle extras)
        {
            Bundle().PutAll(extras);
            return this;
        }

        public string GetStringExtra(string name)
        {
            return extras?.GetString(name);
        }

        public int GetIntExtra(string name, int defaultValue)
        {
            return extras == null ? defaultValue : extras.GetInt(name, defaultValue);
        }

        public bool GetBooleanExtra(string name, bool defaultValue)
        {
            return extras == null ? defaultValue : extras.GetBoolean(name, defaultValue);
        }

        private Bundle Bundle()
        {
            return extras ?? (extras = new Bundle());
        }
    }
}
