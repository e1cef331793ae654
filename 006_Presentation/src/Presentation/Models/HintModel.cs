/*
 * Shows onboarding hints with ShowcaseView and keeps a hint record per logged-in user through a
 * HintService. ShowHint reads the record via GetHint and displays a showcase over the target view
 * only while ShowCountLeft is positive, then hands the record to SaveHint. GetHint and SaveHint
 * absorb failures quietly, while ClearHints and ResetHints report theirs through
 * HandleUIException. Every user-scoped call takes the user id from
 * AppData.TerminalGetCurrent(Context).
 */
using System;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using Android.Support.V7.App;
using Com.Github.Amlcurran.Showcaseview;
using Com.Github.Amlcurran.Showcaseview.Targets;
using MelriVik.Mobile.POS.Core.Domain.Base;
using MelriVik.Mobile.POS.Core.Domain.Hints;
using MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.Hints;
using Presentation.Utils;

namespace Presentation.Models
{
    public class HintModel : BaseModel
    {
        IHintService hintService;
        public HintModel(Context context, IRefreshListener refreshListener = null)
            : base(context, refreshListener)
        {
            hintService = new HintService(new HintRepository());
        }
        /// <summary>
        /// Returns true when a showcase was built and false when the count is not positive. With
        /// showButtonLeft the button moves to the bottom-left with a 12dp margin; at density 2.0
        /// that is (int)(2.0 * 12) = 24 pixels on every side.
        /// </summary>
        public bool ShowHint(Activity activity, Hint.HintTypes hintType, View targetView, int titleResource, int messageResource, bool showButtonLeft = false)
        {
            var hint = GetHint(hintType);
            if (hint.ShowCountLeft > 0)
            {
                var builder = new ShowcaseView.Builder(activity);
                builder.SetTarget(new ViewTarget(targetView));
                builder.SetContentTitle(titleResource);
                builder.SetContentText(messageResource);
                builder.WithNewStyleShowcase();
                builder.SetStyle(Resource.Style.posShowcaseStyle);
                var showcaseView = builder.Build();
                if (showButtonLeft)
                {
                    var lps = new RelativeLayout.LayoutParams(RelativeLayout.LayoutParams.WrapContent, RelativeLayout.LayoutParams.WrapContent);
                    lps.AddRule(LayoutRules.AlignParentBottom);
                    lps.AddRule(LayoutRules.AlignParentLeft);
                    var margin = (int)(activity.Resources.DisplayMetrics.Density * 12);
                    lps.SetMargins(margin, margin, margin, margin);
                    showcaseView.SetButtonPosition(lps);
                }
                // Saved only after the showcase is built; the service receives the same record
                // that was read, and any failure is swallowed inside SaveHint.
                SaveHint(hint);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Any exception from the lookup, including a missing terminal or user, yields a new
        /// default Hint instead of propagating, so this method does not throw.
        /// </summary>
        public Hint GetHint(Hint.HintTypes hintType)
        {
            Hint hint = null;
            try
            {
                hint = hintService.GetHint(AppData.TerminalGetCurrent(Context).User.Id, hintType);
            }
            catch (Exception)
            {
                // There could only not be a hint, when the user didn't authenticate offline before, 
                // but he wouldn'be able to authenticate online without installing the app and logging in ones
                hint = new Hint();
            }
            return hint;
        }
        public void SaveHint(Hint hint)
        {
            try
            {
                hintService.SaveHint(hint, true);
            }
            catch (Exception)
            {
                // We don't have to check if the hintService added the hint or not...
            }
        }
        /// <summary>
        /// Failures, including a missing terminal or user, are reported through the standard error
        /// dialog instead of propagating.
        /// </summary>
        public void ClearHints()
        {
            try
            {
                hintService.ClearHints(AppData.TerminalGetCurrent(Context).User.Id);
            }
            catch (Exception ex)
            {
                HandleUIException(ex);
            }
        }
        public void ResetHints()
        {
            try
            {
                hintService.ResetHints(AppData.TerminalGetCurrent(Context).User.Id);
            }
            catch (Exception ex)
            {
                HandleUIException(ex);
            }
        }
    }
}
