/*
 * Edits the terminal's stored preferences through PreferenceUtils: OnCreate fills each field from
 * its saved value, and OnPause writes them all back through Save. The FindViewById lookups rely on
 * the SettingsScreen layout from the SetContentView override already being set; without it they
 * return null. The attribute marks orientation and screen-size changes as handled, so rotating
 * does not recreate the activity: typed text stays and nothing is reloaded.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using Presentation.Activities.Base;
using static Presentation.Utils.Utils;

namespace Presentation.Activities.Settings
{
    /// <summary>
    /// The terminal's settings: the back-office service, the store and terminal, replication and training mode.
    /// They are saved when the screen is left.
    /// </summary>
    [Activity(Label = "@string/Settings", ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    public class SettingsActivity : PosActivity
    {
        /// <summary>
        /// Unlike the other fields, whose fallbacks come from Utils.Settings, the URL falls back to
        /// this constant.
        /// </summary>
        private const string DefaultUrl = "http://pos-service.example/Service/json.svc";

        EditText url;
        EditText timeout;
        EditText storeId;
        EditText terminalId;
        EditText batchSize;
        EditText updateFrequency;
        CheckBox trainingMode;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            SupportActionBar.SetDisplayHomeAsUpEnabled(true);

            url = FindViewById<EditText>(Resource.Id.SettingsScreenUrl);
            timeout = FindViewById<EditText>(Resource.Id.SettingsScreenTimeout);
            storeId = FindViewById<EditText>(Resource.Id.SettingsScreenStoreId);
            terminalId = FindViewById<EditText>(Resource.Id.SettingsScreenTerminalId);
            batchSize = FindViewById<EditText>(Resource.Id.SettingsScreenBatchSize);
            updateFrequency = FindViewById<EditText>(Resource.Id.SettingsScreenUpdateFrequency);
            trainingMode = FindViewById<CheckBox>(Resource.Id.SettingsScreenTrainingMode);

            url.Text = PreferenceUtils.GetString(this, PreferenceUtils.Url, DefaultUrl);
            timeout.Text = PreferenceUtils.GetInt(this, PreferenceUtils.Timeout, Utils.Utils.Settings.Timeout).ToString();
            storeId.Text = PreferenceUtils.GetString(this, PreferenceUtils.StoreId, Utils.Utils.Settings.StoreId);
            terminalId.Text = PreferenceUtils.GetString(this, PreferenceUtils.TerminalId, Utils.Utils.Settings.TerminalId);
            batchSize.Text = PreferenceUtils.GetInt(this, PreferenceUtils.BatchSize, Utils.Utils.Settings.BatchSize).ToString();
            updateFrequency.Text = PreferenceUtils.GetInt(this, PreferenceUtils.UpdateFrequency, Utils.Utils.Settings.UpdateFrequency).ToString();
            trainingMode.Checked = PreferenceUtils.GetBool(this, PreferenceUtils.TrainingMode, Utils.Utils.Settings.TrainingMode);
        }

        protected override void SetContentView()
        {
            SetContentView(Resource.Layout.SettingsScreen);
        }

        protected override void OnPause()
        {
            // Saving here rather than on destroy writes the values whenever the screen loses the
            // foreground. The screen returned to by back or up resumes only after this, so it
            // reads the new values.
            Save();
            base.OnPause();
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            if (item.ItemId == Android.Resource.Id.Home)
            {
                // Up behaves as back: this activity finishes, OnPause saves, and the user lands on
                // whatever screen started it.
                OnBackPressed();
                return true;
            }
            return base.OnOptionsItemSelected(item);
        }

        private void Save()
        {
            // Strings are saved trimmed even when empty, while a bad number in the fields below
            // leaves its old value.
            PreferenceUtils.SetString(this, PreferenceUtils.Url, url.Text.Trim());
            PreferenceUtils.SetString(this, PreferenceUtils.StoreId, storeId.Text.Trim());
            PreferenceUtils.SetString(this, PreferenceUtils.TerminalId, terminalId.Text.Trim());
            SaveInt(PreferenceUtils.Timeout, timeout);
            SaveInt(PreferenceUtils.BatchSize, batchSize);
            SaveInt(PreferenceUtils.UpdateFrequency, updateFrequency);
            PreferenceUtils.SetBool(this, PreferenceUtils.TrainingMode, trainingMode.Checked);
        }

        /// <summary>
        /// Saves a whole number of at least 0; other text keeps the saved value.
        /// </summary>
        private void SaveInt(string key, EditText field)
        {
            int value;
            // Parsing and the sign check work together. "007" saves 7. "1.5" and "3000000000" fail
            // to parse, the latter by overflow. "-5" parses but fails value >= 0.
            if (int.TryParse(field.Text.Trim(), out value) && value >= 0)
            {
                PreferenceUtils.SetInt(this, key, value);
            }
        }
    }
}
