/*
 * Builds an amount as text from on-screen buttons instead of the keyboard. Digit buttons append,
 * the dot button adds the culture's decimal separator once, Del removes the last character, and
 * Done returns the text as the activity result. Digits after the separator are capped at two, or
 * at three in Quantity mode.
 */
using System.Collections.Generic;
using System.Globalization;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;

using Presentation.Activities.Base;
using static Presentation.Utils.Utils;

namespace Presentation.Activities.Numpad
{
	/// <summary>
	/// Enters an amount (extras NumpadTitle, NumpadPrompt, NumpadMode and optionally NumpadDefaultAmount);
	/// Done returns it as the string extra NumpadResult.
	/// </summary>
	[Activity(ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
	public class NumpadActivity : PosActivity, View.IOnClickListener
	{
		public enum NumpadMode
		{
			Percentage, Money, Quantity
		}

		/// <summary>
		/// Maps button view ids to the characters they type; the same keys are used in OnCreate to
		/// wire up the buttons.
		/// </summary>
		static readonly Dictionary<int, string> digits = new Dictionary<int, string>()
		{
			{ Resource.Id.NumpadZero, "0" }, { Resource.Id.NumpadOne, "1" }, { Resource.Id.NumpadTwo, "2" },
			{ Resource.Id.NumpadThree, "3" }, { Resource.Id.NumpadFour, "4" }, { Resource.Id.NumpadFive, "5" },
			{ Resource.Id.NumpadSix, "6" }, { Resource.Id.NumpadSeven, "7" }, { Resource.Id.NumpadEight, "8" },
			{ Resource.Id.NumpadNine, "9" }
		};

		NumpadMode mode;
		EditText amount;

		/// <summary>
		/// Read from the current culture on each use, so it is "," wherever that culture writes
		/// decimals with a comma.
		/// </summary>
		string DecimalSeparator => CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;

		int Decimals => mode == NumpadMode.Quantity ? 3 : 2;

		protected override void SetContentView()
		{
			SetContentView(Resource.Layout.NumpadScreen);
		}

		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);

			// A missing mode extra means Money.
			mode = (NumpadMode)Intent.GetIntExtra(BundleUtils.NumpadMode, (int)NumpadMode.Money);
			Title = Intent.GetStringExtra(BundleUtils.NumpadTitle);

			FindViewById<TextView>(Resource.Id.NumpadPrompt).Text = Intent.GetStringExtra(BundleUtils.NumpadPrompt);
			amount = FindViewById<EditText>(Resource.Id.NumpadAmount);
			amount.Text = Intent.GetStringExtra(BundleUtils.NumpadDefaultAmount);

			foreach (var id in digits.Keys)
				FindViewById(id).SetOnClickListener(this);
			FindViewById(Resource.Id.NumpadDot).SetOnClickListener(this);
			FindViewById(Resource.Id.NumpadDel).SetOnClickListener(this);
			FindViewById(Resource.Id.NumpadDone).SetOnClickListener(this);
		}

		public void OnClick(View v)
		{
			var text = amount.Text;
			var separator = text.IndexOf(DecimalSeparator);

			if (digits.ContainsKey(v.Id))
			{
				// Digits are unlimited before the separator and capped after it. Example in Money
				// mode: "12.3" has its separator at 2, so 4 - 2 - 1 = 1 < 2 and a digit gives
				// "12.34"; one more gives 2, which is not below 2, so the press is ignored.
				if (separator < 0 || text.Length - separator - DecimalSeparator.Length < Decimals)
					amount.Text = text + digits[v.Id];
			}
			else if (v.Id == Resource.Id.NumpadDot)
			{
				if (separator < 0)
					amount.Text = (text.Length == 0 ? "0" : text) + DecimalSeparator;
			}
			else if (v.Id == Resource.Id.NumpadDel)
			{
				if (text.Length > 0)
					amount.Text = text.Substring(0, text.Length - 1);
			}
			else if (v.Id == Resource.Id.NumpadDone)
			{
				var intent = new Intent();
				// The raw text is returned as is and may be empty or end with the separator; the
				// caller does the parsing.
				intent.PutExtra(BundleUtils.NumpadResult, text);
				SetResult(Result.Ok, intent);
				Finish();
			}
		}
	}
}
