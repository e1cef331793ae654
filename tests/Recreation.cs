using System;
using Android.OS;
using Android.Support.V4.App;
using AndroidHost;

namespace Tests
{
    /// <summary>
    /// What the system does to a fragment it recreates (after a configuration change or the app's process was ended):
    /// a new one, made with the default constructor and given the saved arguments, takes its place.
    /// </summary>
    public static class Recreation
    {
        public static void Recreate(AndroidDevice device, Fragment fragment, int containerId)
        {
            // Needs a public parameterless constructor, as the system does; otherwise Activator
            // throws.
            var recreated = (Fragment)Activator.CreateInstance(fragment.GetType());
            recreated.Arguments = fragment.Arguments == null ? null : new Bundle(fragment.Arguments);
            // Commit only schedules the replacement; it has not yet run when Commit returns.
            fragment.FragmentManager.BeginTransaction().Replace(containerId, recreated).Commit();
            device.Wait(TimeSpan.Zero);
        }
    }
}
