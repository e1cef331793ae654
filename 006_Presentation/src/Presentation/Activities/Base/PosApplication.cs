/*
 * Application-wide object that owns two repeating System.Timers timers: one logs the user off
 * after a period without screen touches, and one replicates data on a schedule read from
 * preferences. Login arms the logoff timer, ScreenTouched restarts its countdown and Logoff
 * disarms it. Each replication tick records the time of a successful run, and the shared
 * TransactionModel saves an open transaction on logoff, on timeout and on memory trimming.
 */
using System;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Presentation.Models;
using Infrastructure.Replication;
using Presentation.Utils;
using static Presentation.Utils.Utils;
using Timer = System.Timers.Timer;

namespace Presentation.Activities.Base
{
    [Application]
    public class PosApplication : Application
    {
        private Timer autoLogoffTimer;
        private Timer replicationTimer;
        private TransactionModel transactionModel;

        /// <summary>
        /// Both constructors run Init, so the timers and the model exist whichever way Android
        /// creates the instance.
        /// </summary>
        protected PosApplication(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
        {
            Init();
        }

        public PosApplication() : base()
        {
            Init();
        }

        private void Init()
        {
            autoLogoffTimer = new Timer();
            replicationTimer = new Timer();
            transactionModel = new TransactionModel(this, null);
        }

        public void Login(int autologoffTimeout)
        {
            // A timeout of zero leaves the timer stopped, which also makes ScreenTouched do
            // nothing.
            if (autologoffTimeout == 0)
            {
                return;
            }
            // For example, a timeout of 15 gives 900000 ms.
            autoLogoffTimer.Interval = autologoffTimeout * 1000 * 60; //sec * ms * min
            autoLogoffTimer.Elapsed += AutoLogoffTimerOnElapsed;
            autoLogoffTimer.Start();
        }

        public void Logoff()
        {
            autoLogoffTimer.Elapsed -= AutoLogoffTimerOnElapsed;
            autoLogoffTimer.Stop();
            transactionModel.SaveLocalRetailTransaction();
        }

        public void StartReplicationTimer()
        {
            int intervalMinutes = PreferenceUtils.GetInt(this, PreferenceUtils.UpdateFrequency, 0);
            // Zero, which is also the default when the preference is missing, switches replication
            // off.
            if (intervalMinutes == 0)
            {
                replicationTimer.Stop();
                return;
            }
            replicationTimer.Interval = intervalMinutes * 1000 * 60; //sec * ms * min
            // Unsubscribing first keeps exactly one handler attached when this method is called
            // repeatedly.
            replicationTimer.Elapsed -= ReplicationTimerOnElapsed;
            replicationTimer.Elapsed += ReplicationTimerOnElapsed;
            replicationTimer.Start();
        }

        private async void ReplicationTimerOnElapsed(object sender, System.Timers.ElapsedEventArgs elapsedEventArgs)
        {
            var rep = new Main("");
            var storeId = PreferenceUtils.GetString(this, PreferenceUtils.StoreId, "");
            var terminalId = PreferenceUtils.GetString(this, PreferenceUtils.TerminalId, "");
            var batchSize = PreferenceUtils.GetInt(this, PreferenceUtils.BatchSize, 0);

            // LastReplication is written only when ReplicateAll returns without throwing; any
            // exception ends the tick without recording a time.
            await Task.Run(() =>
            {
                try
                {
                    rep.ReplicateAll(storeId, terminalId, false, batchSize, null);
                    PreferenceUtils.SetLong(this, PreferenceUtils.LastReplication, DateTime.Now.Ticks);
                }
                catch (Exception)
                {
                    //do nothing
                }
            });
        }

        private void AutoLogoffTimerOnElapsed(object sender, System.Timers.ElapsedEventArgs elapsedEventArgs)
        {
            // AutoReset is left at its default of true, so this keeps firing every interval until
            // Logoff stops the timer.
            if (AppData.Transaction != null)
            {
                transactionModel.SaveLocalRetailTransaction();
            }
            BroadcastUtils.SendBroadcast(this, BroadcastUtils.Logoff);            
        }

        public override void OnTrimMemory(Android.Content.TrimMemory level)
        {
            //Timer instances are rooted by Timer so can't relly on finalizer to save transaction
            //save the transaction when memory is low.
            if (AppData.Transaction != null)
            {
                transactionModel.SaveLocalRetailTransaction();
            }
            base.OnTrimMemory(level);
        }

        public void ScreenTouched()
        {
            // Stop then Start restarts the countdown from the full interval; a timer that was
            // never armed, or was stopped by Logoff, stays off.
            if (autoLogoffTimer.Enabled)
            {
                autoLogoffTimer.Stop();
                autoLogoffTimer.Start();
            }
        }
    }
}
