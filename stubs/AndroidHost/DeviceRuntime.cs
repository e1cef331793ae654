// Stand-in for the Android system's side of the app: starts and finishes activities, runs the lifecycles of activities,
// fragments, pagers and list adapters on the UI thread, and keeps what is shown over them (dialogs, hints, toasts), the
// registered broadcast receivers and the camera scanner.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Support.V4.View;
using Android.Support.V7.Widget;
using Android.Views;
using Com.Github.Amlcurran.Showcaseview;

namespace AndroidHost
{
    /// <summary>
    /// Serves the app's calls to the system. Starting or finishing an activity, committing
    /// fragments, requesting layout, sending broadcasts and granting permissions are all queued on
    /// the looper, so their lifecycle steps run later on the UI thread, after the caller returns.
    /// Overlays, Notes and the scan queue are used under locks because other threads reach them
    /// too.
    /// </summary>
    internal sealed class DeviceRuntime : IDeviceHost
    {
        private readonly UiLooper looper;
        /// <summary>
        /// Registrations in order. A receiver registered twice gets each matching broadcast once
        /// per entry, and UnregisterReceiver removes all of its entries.
        /// </summary>
        private readonly List<(Context Context, BroadcastReceiver Receiver, IntentFilter Filter)> receivers = new List<(Context, BroadcastReceiver, IntentFilter)>();
        /// <summary>
        /// Keyed by the started activity, holding who asked for its result. Launch adds an entry
        /// and Remove consumes it.
        /// </summary>
        private readonly Dictionary<Activity, (Activity Activity, Fragment Fragment, int RequestCode)> resultTargets = new Dictionary<Activity, (Activity, Fragment, int)>();
        /// <summary>
        /// Codes supplied while no scan was open, handed out first in, first out by Scan.
        /// </summary>
        private readonly Queue<string> scans = new Queue<string>();
        /// <summary>
        /// The open scan. It is non-null exactly while Scanning is true.
        /// </summary>
        private TaskCompletionSource<ZXing.Result> pendingScan;
        /// <summary>
        /// Set to 1 while a LayoutPass is queued and not yet started, so repeated RequestLayout
        /// calls queue one pass.
        /// </summary>
        private int layoutPosted;

        internal DeviceRuntime(UiLooper looper)
        {
            this.looper = looper;
        }

        internal List<Activity> Stack { get; } = new List<Activity>();

        internal Activity Top => Stack.LastOrDefault();

        internal Application Application { get; set; }

        /// <summary>Shown dialogs and hints, the last shown on top.</summary>
        internal List<object> Overlays { get; } = new List<object>();

        /// <summary>
        /// Lines for the screen description, such as crashes and launches outside the app. The
        /// device clears them before each command.
        /// </summary>
        internal List<string> Notes { get; } = new List<string>();

        internal bool Scanning => pendingScan != null;

        public bool IsUiThread => looper.IsUiThread;

        public void Post(Action action)
        {
            looper.Enqueue(action);
        }

        public void StartActivity(Context from, Fragment fragment, Intent intent, int requestCode)
        {
            // A context that is not an Activity becomes a null caller, so no result is ever
            // delivered for that launch.
            looper.Enqueue(() => Launch(from as Activity, fragment, intent, requestCode));
        }

        public void Finish(Activity activity)
        {
            // Queued, so the activity is torn down after the current UI work. Remove ignores an
            // activity that is no longer on the stack.
            looper.Enqueue(() => Remove(activity));
        }

        public void Commit(FragmentManager manager)
        {
            looper.Enqueue(() => ExecutePending(manager));
        }

        public void RequestLayout()
        {
            // Only the caller that turns 0 into 1 queues the pass. LayoutPass resets the flag
            // first, so a request made during the pass queues another one.
            if (System.Threading.Interlocked.Exchange(ref layoutPosted, 1) == 0)
            {
                looper.Enqueue(LayoutPass);
            }
        }

        public void Show(object overlay)
        {
            lock (Overlays)
            {
                // Removing before adding moves an overlay that is already shown to the top instead
                // of listing it twice.
                Overlays.Remove(overlay);
                Overlays.Add(overlay);
            }
        }

        public void Dismiss(object overlay)
        {
            lock (Overlays)
            {
                Overlays.Remove(overlay);
            }
        }

        public void SendBroadcast(Intent intent)
        {
            looper.Enqueue(() =>
            {
                // The loop runs over a copy, so OnReceive may register or unregister receivers.
                // The Any check skips a receiver that an earlier receiver of this same broadcast
                // unregistered.
                foreach (var (context, receiver, filter) in receivers.ToList())
                {
                    if (filter.Matches(intent.Action) && receivers.Any(r => r.Receiver == receiver))
                    {
                        receiver.OnReceive(context, intent);
                    }
                }
            });
        }

        public void RegisterReceiver(Context context, BroadcastReceiver receiver, IntentFilter filter)
        {
            // Takes effect at once on the UI thread and is queued otherwise. In both cases a
            // broadcast matches against the list as it stands when its queued delivery runs.
            OnUiThread(() => receivers.Add((context, receiver, filter)));
        }

        public void UnregisterReceiver(BroadcastReceiver receiver)
        {
            OnUiThread(() => receivers.RemoveAll(r => r.Receiver == receiver));
        }

        public void RequestPermissions(Activity activity, string[] permissions, int requestCode)
        {
            // Every permission is granted, one Granted per requested name, and the result arrives
            // later on the UI thread.
            looper.Enqueue(() => activity.OnRequestPermissionsResult(requestCode, permissions, permissions.Select(p => Permission.Granted).ToArray()));
        }

        public Task<ZXing.Result> Scan()
        {
            lock (scans)
            {
                // A code supplied ahead of time is returned as an already completed task, so the
                // app never enters the scanning state.
                if (scans.Count > 0)
                {
                    return Task.FromResult(new ZXing.Result(scans.Dequeue()));
                }
                // RunContinuationsAsynchronously keeps the app's continuation from running inline
                // inside SetResult while SupplyScan holds the lock on scans.
                pendingScan = new TaskCompletionSource<ZXing.Result>(TaskCreationOptions.RunContinuationsAsynchronously);
                return pendingScan.Task;
            }
        }

        /// <summary>The camera sees a code: the open scan returns it, or else the next scan will.</summary>
        internal void SupplyScan(string code)
        {
            lock (scans)
            {
                if (pendingScan == null)
                {
                    scans.Enqueue(code);
                    return;
                }
                var scan = pendingScan;
                pendingScan = null;
                // A null code, as sent by the back key, completes the open scan with a null
                // result.
                scan.SetResult(code == null ? null : new ZXing.Result(code));
            }
        }

        public void Note(string line)
        {
            lock (Notes)
            {
                Notes.Add(line);
            }
        }

        internal void Launch(Activity from, Fragment fragment, Intent intent, int requestCode)
        {
            // Component is the activity type. When it is null, the launch is only noted, and a
            // caller that asked for a result gets Canceled with no data right away.
            var type = intent.Component;
            if (type == null)
            {
                Note("started outside the app: " + (intent.Action ?? "(no action)"));
                if (requestCode >= 0)
                {
                    DeliverResult((from, fragment, requestCode), Result.Canceled, null);
                }
                return;
            }
            // ClearTop with an instance of that type on the stack removes everything above it.
            // With SingleTop as well, that instance stays and gets the intent between pause and
            // resume. Without SingleTop, it is removed too and a new one is created. Example: with
            // stack A, B, C, launching B with ClearTop removes C; with SingleTop B receives the
            // new intent, otherwise B is replaced by a new B on A.
            if (intent.Flags.HasFlag(ActivityFlags.ClearTop))
            {
                var existing = Stack.LastOrDefault(a => a.GetType() == type);
                if (existing != null)
                {
                    while (Top != existing)
                    {
                        Remove(Top);
                    }
                    if (intent.Flags.HasFlag(ActivityFlags.SingleTop))
                    {
                        if (existing.IsResumed)
                        {
                            Pause(existing);
                        }
                        existing.PerformNewIntent(intent);
                        Resume(existing);
                        return;
                    }
                    Remove(existing);
                }
            }

            // The previous top is paused before the new activity is created.
            if (Top != null && Top.IsResumed)
            {
                Pause(Top);
            }
            var activity = (Activity)Activator.CreateInstance(type);
            activity.Intent = intent;
            activity.Application = Application;
            activity.Title = Label(type);
            // A result target is kept only when there is a caller activity and the request code is
            // non-negative. The first launch passes -1, so it has none.
            if (requestCode >= 0 && from != null)
            {
                resultTargets[activity] = (from, fragment, requestCode);
            }
            Stack.Add(activity);
            activity.PerformCreate();
            if (activity is FragmentActivity fragmentActivity)
            {
                // The fragments committed in OnCreate are attached now, so their views exist
                // before PostCreate and Resume. The Commit that was queued later finds the pending
                // list empty.
                ExecutePending(fragmentActivity.SupportFragmentManager);
            }
            activity.PerformPostCreate();
            // The activity is resumed only if it is still on top and not finishing. Finish just
            // queues Remove, so a finished activity stays on the stack until that runs.
            if (Top == activity && !activity.IsFinishing)
            {
                Resume(activity);
            }
        }

        /// <summary>
        /// Steps run in this order: pause if resumed, take it off the stack, destroy it, drop its
        /// dialogs and hints, deliver its result, and then resume the new top only if this activity
        /// was the top. An activity that is not on the stack is ignored.
        /// </summary>
        internal void Remove(Activity activity)
        {
            if (!Stack.Contains(activity))
            {
                return;
            }
            var wasTop = activity == Top;
            if (activity.IsResumed)
            {
                Pause(activity);
            }
            Stack.Remove(activity);
            activity.PerformDestroy();
            lock (Overlays)
            {
                Overlays.RemoveAll(o => o is Dialog dialog && dialog.Context == activity || o is ShowcaseView hint && hint.Activity == activity);
            }
            if (resultTargets.Remove(activity, out var target))
            {
                // The result is delivered after this activity leaves the stack and before the
                // caller is resumed below.
                DeliverResult(target, activity.ResultCode, activity.ResultData);
            }
            if (wasTop && Top != null && !Top.IsResumed)
            {
                Resume(Top);
            }
        }

        /// <summary>
        /// Every added fragment of the support manager, each followed depth-first by its children.
        /// A plain Activity gives none.
        /// </summary>
        internal IEnumerable<Fragment> Fragments(Activity activity)
        {
            return activity is FragmentActivity fragmentActivity ? WithChildren(fragmentActivity.SupportFragmentManager) : Enumerable.Empty<Fragment>();
        }

        internal void LayoutPass()
        {
            // The flag is reset before laying out, so layouts requested while lists bind queue a
            // new pass. Only the top activity's content and the views of shown alert dialogs are
            // laid out.
            System.Threading.Interlocked.Exchange(ref layoutPosted, 0);
            if (Top?.ContentView != null)
            {
                Layout(Top.ContentView);
            }
            foreach (var dialog in OverlaysNow().OfType<AlertDialog>().Where(d => d.View != null))
            {
                Layout(dialog.View);
            }
        }

        internal List<object> OverlaysNow()
        {
            lock (Overlays)
            {
                // A snapshot taken under the lock, so callers iterate while overlays may change.
                return Overlays.ToList();
            }
        }

        private void OnUiThread(Action action)
        {
            if (looper.IsUiThread)
            {
                action();
            }
            else
            {
                looper.Enqueue(action);
            }
        }

        private void DeliverResult((Activity Activity, Fragment Fragment, int RequestCode) target, Result resultCode, Intent data)
        {
            // A result whose caller is no longer on the stack is dropped. A fragment caller gets
            // the code as an int.
            if (!Stack.Contains(target.Activity))
            {
                return;
            }
            if (target.Fragment != null)
            {
                target.Fragment.OnActivityResult(target.RequestCode, (int)resultCode, data);
            }
            else
            {
                target.Activity.PerformActivityResult(target.RequestCode, resultCode, data);
            }
        }

        private void Resume(Activity activity)
        {
            activity.PerformResume();
            // Fragments with views are resumed parent first, in tree order. Pause runs the reverse
            // order, children first, before the activity pauses.
            foreach (var fragment in Fragments(activity).Where(f => f.View != null).ToList())
            {
                fragment.IsResumed = true;
                fragment.OnResume();
            }
            // Layout is requested so the lists and pagers of the resumed screen get bound.
            RequestLayout();
        }

        private void Pause(Activity activity)
        {
            foreach (var fragment in Fragments(activity).Where(f => f.IsResumed).Reverse().ToList())
            {
                fragment.IsResumed = false;
                fragment.OnPause();
            }
            activity.PerformPause();
        }

        private void ExecutePending(FragmentManager manager)
        {
            List<(int ContainerId, Fragment Fragment)> operations;
            lock (manager.Pending)
            {
                // The list is taken and cleared under its lock, then applied in commit order. A
                // top-level manager looks up its container in the activity's content, a child
                // manager in its parent fragment's view, and a missing container throws.
                operations = manager.Pending.ToList();
                manager.Pending.Clear();
            }
            foreach (var (containerId, fragment) in operations)
            {
                var root = manager.Parent == null ? manager.Activity.ContentView : manager.Parent.View;
                var container = root?.FindViewById(containerId) as ViewGroup
                    ?? throw new InvalidOperationException($"No view found for id {Device.Table.Name("Id", containerId) ?? containerId.ToString()} for fragment {fragment.GetType().Name}");
                Attach(manager, fragment, container);
            }
        }

        private void Attach(FragmentManager manager, Fragment fragment, ViewGroup container)
        {
            // Fragments whose view sits directly in the container are detached first, so a commit
            // into an occupied container replaces its content.
            foreach (var old in manager.Added.Where(f => f.View?.ParentView == container).ToList())
            {
                Detach(manager, old);
            }
            var activity = manager.Activity;
            fragment.Activity = activity;
            fragment.FragmentManager = manager;
            manager.Added.Add(fragment);
            if (manager.Parent == null)
            {
                // Only top-level fragments are reported to the activity.
                activity.OnAttachFragment(fragment);
            }
            fragment.OnCreate(null);
            var view = fragment.OnCreateView(LayoutInflater.From(activity), container, null);
            fragment.View = view;
            // A fragment with no view is still added, but nothing goes into the container and
            // OnViewCreated is skipped.
            if (view != null)
            {
                container.AddView(view);
                fragment.OnViewCreated(view, null);
            }
            // The fragment and its children are resumed now only if the host (activity or parent
            // fragment) is already resumed. Otherwise Resume does this later.
            if (manager.Parent == null ? activity.IsResumed : manager.Parent.IsResumed)
            {
                foreach (var resumed in WithChildren(fragment))
                {
                    resumed.IsResumed = true;
                    resumed.OnResume();
                }
            }
            RequestLayout();
        }

        private void Detach(FragmentManager manager, Fragment fragment)
        {
            // Resumed fragments are paused children first. The view is then removed from its
            // parent and the fragment from the manager; its children stay in its child manager.
            foreach (var paused in WithChildren(fragment).Where(f => f.IsResumed).Reverse().ToList())
            {
                paused.IsResumed = false;
                paused.OnPause();
            }
            fragment.View?.ParentView?.RemoveView(fragment.View);
            manager.Added.Remove(fragment);
        }

        private static IEnumerable<Fragment> WithChildren(FragmentManager manager)
        {
            return manager.Added.ToList().SelectMany(WithChildren);
        }

        private static IEnumerable<Fragment> WithChildren(Fragment fragment)
        {
            // Pre-order: the fragment, then its children's trees. A child manager is read only
            // when HasChildFragments is set.
            var children = fragment.HasChildFragments ? WithChildren(fragment.ChildFragmentManager) : Enumerable.Empty<Fragment>();
            return new[] { fragment }.Concat(children);
        }

        private void Layout(View view)
        {
            if (view is ViewPager pager)
            {
                Populate(pager);
            }
            if (view is RecyclerView list && list.NeedsLayout)
            {
                Bind(list);
            }
            if (view is ViewGroup group)
            {
                // The walk goes over a copy of the children because populating a pager or binding
                // a list replaces children. A pager is populated before its children are visited,
                // so its new page is laid out in the same pass.
                foreach (var child in group.Children.ToList())
                {
                    Layout(child);
                }
            }
        }

        private void Populate(ViewPager pager)
        {
            var adapter = pager.Adapter as FragmentStatePagerAdapter;
            // Only FragmentStatePagerAdapter is handled, and only when the adapter or the current
            // item changed. Example: Shown is (adapter, 0, F0) and CurrentItem becomes 2, so F0 is
            // detached and GetItem(2) is attached into the pager.
            if (adapter == null || (pager.Shown.Adapter == adapter && pager.Shown.Position == pager.CurrentItem))
            {
                return;
            }
            if (pager.Shown.Fragment != null)
            {
                Detach(pager.Shown.Fragment.FragmentManager, pager.Shown.Fragment);
            }
            var fragment = adapter.GetItem(pager.CurrentItem);
            pager.Shown = (adapter, pager.CurrentItem, fragment);
            if (fragment != null)
            {
                Attach(adapter.FragmentManager, fragment, pager);
            }
        }

        private static void Bind(RecyclerView list)
        {
            // Every holder is rebuilt: one per item, created for its view type, added in order and
            // then bound. Holders[i] is position i, which Pick relies on. A null adapter leaves
            // the list empty.
            list.NeedsLayout = false;
            list.RemoveAllViews();
            list.Holders.Clear();
            var adapter = list.CurrentAdapter;
            for (var position = 0; adapter != null && position < adapter.ItemCount; position++)
            {
                var holder = adapter.OnCreateViewHolder(list, adapter.GetItemViewType(position));
                holder.AdapterPosition = position;
                list.Holders.Add(holder);
                list.AddView(holder.ItemView);
                adapter.OnBindViewHolder(holder, position);
            }
        }

        private static string Label(Type type)
        {
            // The [Activity] Label is resolved through the resource table's Text. A missing
            // attribute passes null.
            var label = type.GetCustomAttribute<ActivityAttribute>()?.Label;
            return Device.Table.Text(label);
        }
    }
}
