// Stand-in for the Android device the app runs on: loads the app, creates its [Application] class, starts its
// MainLauncher activity and takes the user's commands (tap, type, pick, menu, button, back, scan, wait). After each
// command it waits until the app is idle; Screen() then describes what the device shows. Program.cs drives it from
// standard input, tests through these methods.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Android.App;
using Android.Content.Res;
using Android.Runtime;
using Android.Support.Design.Widget;
using Android.Support.V4.View;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using Com.Github.Amlcurran.Showcaseview;

namespace AndroidHost
{
    public sealed class AndroidDevice : IDisposable
    {
        private readonly UiLooper looper;
        private readonly DeviceRuntime runtime;
        private readonly TimeSpan idleTimeout = TimeSpan.FromMinutes(2);
        private readonly System.Collections.Generic.List<Exception> crashes = new System.Collections.Generic.List<Exception>();

        /// <param name="app">The app's assembly (Presentation); its Resources folder is read from beside it.</param>
        public AndroidDevice(Assembly app)
        {
            looper = new UiLooper(Crashed);
            runtime = new DeviceRuntime(looper);
            Device.Host = runtime;
            Device.PackageName = app.GetName().Name.ToLowerInvariant();
            Device.Table = new ResourceTable(app, Path.Combine(Path.GetDirectoryName(app.Location), "Resources"));
            Device.Resources = new Resources(Device.Table);

            var applicationType = app.GetTypes().FirstOrDefault(t => t.GetCustomAttribute<ApplicationAttribute>() != null) ?? typeof(Application);
            var launcher = app.GetTypes().FirstOrDefault(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true)
                ?? throw new ArgumentException($"{app.GetName().Name} has no [Activity(MainLauncher = true)]");
            Command(() => () =>
            {
                runtime.Application = (Application)Activator.CreateInstance(applicationType);
                runtime.Application.OnCreate();
                runtime.Launch(null, null, new Android.Content.Intent(runtime.Application, launcher), -1);
            });
        }

        /// <summary>The activity on top, or null once the app has finished its last activity.</summary>
        public Activity TopActivity => looper.Run(() => runtime.Top);

        /// <summary>Exceptions the app let escape on the UI thread (on a device: crashes).</summary>
        public System.Collections.Generic.IReadOnlyList<Exception> Crashes
        {
            get
            {
                lock (crashes)
                {
                    return crashes.ToList();
                }
            }
        }

        /// <summary>Taps the view with this id (Resource.Id name); a check box toggles.</summary>
        public void Tap(string id)
        {
            Command(() =>
            {
                var view = Find(id);
                return () =>
                {
                    if (view.Enabled)
                    {
                        view.PerformClick();
                    }
                };
            });
        }

        /// <summary>Replaces the text of an EditText (or the query of a SearchView).</summary>
        public void Type(string id, string text)
        {
            Command(() =>
            {
                switch (Find(id))
                {
                    case SearchView search:
                        return () => search.Type(text);
                    case EditText edit:
                        return () => edit.Text = text;
                    default:
                        throw new ArgumentException($"{id} is not a text field");
                }
            });
        }

        /// <summary>Presses the keyboard's Done key in an EditText (submits a SearchView).</summary>
        public void Done(string id)
        {
            Command(() =>
            {
                switch (Find(id))
                {
                    case SearchView search:
                        return search.Submit;
                    case TextView text:
                        return () => text.PerformEditorAction(ImeAction.Done);
                    default:
                        throw new ArgumentException($"{id} is not a text field");
                }
            });
        }

        /// <summary>Picks item n (from 0) of a list, a spinner, or the pages of a pager or tab layout.</summary>
        public void Pick(string id, int position)
        {
            Command(() =>
            {
                var view = Find(id);
                switch (view)
                {
                    case RecyclerView list when position >= 0 && position < list.Holders.Count:
                        return list.Holders[position].ItemView.PerformClick;
                    case Spinner spinner when position >= 0 && position < (spinner.Adapter?.Count ?? 0):
                        return () => spinner.SetSelection(position);
                    case ViewPager pager when position >= 0 && position < (pager.Adapter?.Count ?? 0):
                        return () => pager.SetCurrentItem(position, true);
                    case TabLayout tabs when tabs.Pager != null && position >= 0 && position < (tabs.Pager.Adapter?.Count ?? 0):
                        return () => tabs.Pager.SetCurrentItem(position, true);
                    case RecyclerView _:
                    case Spinner _:
                    case ViewPager _:
                    case TabLayout _:
                        throw new ArgumentException($"{id} has no item {position}");
                    default:
                        throw new ArgumentException($"{id} is not a list");
                }
            });
        }

        /// <summary>Chooses the options-menu item with this id; "home" is the action bar's home (up) button.</summary>
        public void Menu(string id)
        {
            Command(() =>
            {
                var activity = runtime.Top ?? throw new InvalidOperationException("No activity is shown");
                if (RequireNoOverlay() != null)
                {
                    throw new InvalidOperationException("A dialog is open");
                }
                var item = id == "home"
                    ? new MenuItem(Android.Resource.Id.Home, "home")
                    : Screens.BuildMenu(runtime, activity).Items.FirstOrDefault(i => Device.Table.Name("Id", i.ItemId) == id)
                        ?? throw new ArgumentException($"The menu has no item {id}");
                return () =>
                {
                    if (!activity.OnOptionsItemSelected(item))
                    {
                        runtime.Fragments(activity).FirstOrDefault(f => f.HasOptionsMenu && f.View != null && f.OnOptionsItemSelected(item));
                    }
                };
            });
        }

        /// <summary>Presses a button of the open dialog: "positive", "negative" or the button's text; or closes a hint.</summary>
        public void Button(string button)
        {
            Command(() =>
            {
                var overlay = runtime.OverlaysNow().LastOrDefault(o => !(o is ProgressDialog));
                switch (overlay)
                {
                    case AlertDialog dialog:
                        var (which, _, handler) = dialog.Buttons.FirstOrDefault(b =>
                            string.Equals(b.Text, button, StringComparison.OrdinalIgnoreCase)
                            || (button == "positive" && b.Which == AlertDialog.ButtonPositive)
                            || (button == "negative" && b.Which == AlertDialog.ButtonNegative));
                        if (which == 0)
                        {
                            throw new ArgumentException($"The dialog has no button {button}");
                        }
                        return () =>
                        {
                            handler?.Invoke(dialog, new Android.Content.DialogClickEventArgs(which));
                            dialog.Dismiss();
                        };
                    case ShowcaseView hint:
                        return () => runtime.Dismiss(hint);
                    default:
                        throw new InvalidOperationException("No dialog is open");
                }
            });
        }

        /// <summary>The back key: cancels the camera scan or a cancelable dialog, else goes to the activity.</summary>
        public void Back()
        {
            Command(() =>
            {
                var overlay = runtime.OverlaysNow().LastOrDefault();
                if (runtime.Scanning)
                {
                    return () => runtime.SupplyScan(null);
                }
                if (overlay is Dialog dialog)
                {
                    return () =>
                    {
                        if (dialog.Cancelable)
                        {
                            dialog.Dismiss();
                        }
                    };
                }
                if (overlay is ShowcaseView hint)
                {
                    return () => runtime.Dismiss(hint);
                }
                var activity = runtime.Top ?? throw new InvalidOperationException("No activity is shown");
                return activity.OnBackPressed;
            });
        }

        /// <summary>The camera sees this barcode: the open scan returns it, or else the app's next scan.</summary>
        public void Scan(string code)
        {
            Command(() => () => runtime.SupplyScan(code));
        }

        /// <summary>Lets time pass (the app's timers run), then waits until the app is idle.</summary>
        public void Wait(TimeSpan time)
        {
            Command(() => () => { }, false);
            System.Threading.Thread.Sleep(time);
            WaitIdle();
        }

        /// <summary>What the device shows: the top activity's views, its menu, dialogs, hints, and the toasts and crashes since the last command.</summary>
        public string Screen()
        {
            return looper.Run(() => Screens.Describe(runtime));
        }

        /// <summary>Runs one command line (see README) and returns the screen after it, with "error: ..." first if the command failed.</summary>
        public string Execute(string line)
        {
            var words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0 || words[0].StartsWith("#"))
            {
                return null;
            }
            try
            {
                string Argument(int index) => index < words.Length ? words[index] : throw new ArgumentException($"{words[0]}: missing argument");
                switch (words[0])
                {
                    case "tap": Tap(Argument(1)); break;
                    case "type": Type(Argument(1), words.Length > 2 ? words[2] : ""); break;
                    case "done": Done(Argument(1)); break;
                    case "pick": Pick(Argument(1), int.Parse(Argument(2))); break;
                    case "menu": Menu(Argument(1)); break;
                    case "button": Button(string.Join(" ", words.Skip(1))); break;
                    case "back": Back(); break;
                    case "scan": Scan(Argument(1)); break;
                    case "wait": Wait(TimeSpan.FromSeconds(double.Parse(Argument(1), System.Globalization.CultureInfo.InvariantCulture))); break;
                    case "screen": break;
                    default: throw new ArgumentException($"Unknown command {words[0]}");
                }
                return Screen();
            }
            catch (Exception e) when (e is ArgumentException || e is InvalidOperationException || e is FormatException || e is TimeoutException)
            {
                return "error: " + e.Message + Environment.NewLine + Screen();
            }
        }

        public void Dispose()
        {
            looper.Dispose();
        }

        /// <summary>
        /// On the UI thread: finds what the command acts on (errors go to the caller), tells the top activity of the
        /// user's interaction, then has the app act (its exceptions are crashes); then waits until the app is idle.
        /// </summary>
        private void Command(Func<Action> prepare, bool userInteraction = true)
        {
            lock (runtime.Notes)
            {
                runtime.Notes.Clear();
            }
            looper.Run(() =>
            {
                var act = prepare();
                try
                {
                    if (userInteraction)
                    {
                        runtime.Top?.PerformUserInteraction();
                    }
                    act();
                }
                catch (Exception e)
                {
                    Crashed(e);
                }
            });
            WaitIdle();
        }

        private void WaitIdle()
        {
            looper.WaitIdle(() => runtime.Scanning || runtime.OverlaysNow().Any(o => o is AlertDialog && !(o is ProgressDialog)), idleTimeout);
        }

        private void Crashed(Exception e)
        {
            lock (crashes)
            {
                crashes.Add(e);
            }
            runtime.Note($"crash: {e.GetType().Name}: {e.Message}");
        }

        /// <summary>The shown view with this id: in the open dialog if there is one, else on the top activity.</summary>
        private View Find(string id)
        {
            if (!Device.Table.TryId("Id", id, out var number))
            {
                throw new ArgumentException($"No Resource.Id.{id}");
            }
            var dialog = RequireNoOverlay();
            var root = dialog != null ? dialog.View : (runtime.Top ?? throw new InvalidOperationException("No activity is shown")).ContentView;
            return Screens.Shown(root).FirstOrDefault(v => v.Id == number)
                ?? throw new ArgumentException(dialog != null ? $"A dialog is open and {id} is not in it" : $"{id} is not on the screen");
        }

        /// <summary>Throws while a progress dialog or the camera is shown; returns the open dialog (which takes the input) if any.</summary>
        private AlertDialog RequireNoOverlay()
        {
            if (runtime.Scanning)
            {
                throw new InvalidOperationException("The camera is scanning (scan a code or go back)");
            }
            var overlay = runtime.OverlaysNow().LastOrDefault(o => !(o is ShowcaseView));
            if (overlay is ProgressDialog)
            {
                throw new InvalidOperationException("A progress dialog is open");
            }
            return overlay as AlertDialog;
        }
    }
}
