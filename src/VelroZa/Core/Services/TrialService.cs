/*
 * Decides whether the trial lock applies and shows the trial and purchase dialogs. Before any
 * reset, the trial lasts 24 hours from the first startup time recorded by
 * EnsureFirstStartupTimeIsSet. After one reset, it ends once the usage counter fed by
 * AddTrialToolUsageSeconds passes 80 seconds. ResetTrial, reachable only through the extend
 * button, zeroes that counter and announces the change with HasMicTrialLockChangedMessage.
 */
using VelroZa.Core;
using VelroZa.Core.Diagnostics;
using VelroZa.Core.Settings;
using VelroZa.Core.ViewModels;
using VelroZa.Services;
using MvvmCross.Plugin.Messenger;
using System;
using MvvmCross;

namespace VelroZa.Core.Services
{
    public class TrialService : ITrialService
    {
        private const int MinimumFirst24HoursTrialUsageInSeconds = 4 * 60;
        private const int MaximumTrialUsageInSecondsAfterReset = 80;

        private readonly UserSettings userSettings = new UserSettings();
        /// <summary>
        /// Resolved when the service is constructed, unlike the lazily resolved services below, so
        /// IPurchaseService must be registered by then.
        /// </summary>
        private readonly IPurchaseService purchaseService = Mvx.IoCProvider.Resolve<IPurchaseService>();
        private readonly Lazy<IDialogService> dialogService = new Lazy<IDialogService>(() => Mvx.IoCProvider.Resolve<IDialogService>());
        private readonly Lazy<IMvxMessenger> messenger = new Lazy<IMvxMessenger>(() => Mvx.IoCProvider.Resolve<IMvxMessenger>());
        private readonly Lazy<IFirebaseAnalyticsService> analyticsService = new Lazy<IFirebaseAnalyticsService>(() => Mvx.IoCProvider.Resolve<IFirebaseAnalyticsService>());
        /// <summary>
        /// Holds the reset flag after its first read so later checks skip userSettings; ResetTrial
        /// updates both.
        /// </summary>
        private bool? hasTrialToolUsageCounterBeenResetCache = null;

        public bool IsTrialUsageExceeded()
        {
            var hasBeenReset = GetCachedHasTrialToolUsageCounterBeenReset();
            if (hasBeenReset)
            {
                // Example: after a reset, 80 seconds still counts as within the trial and 81 as
                // exceeded.
                return userSettings.TrialToolUsageCounter > MaximumTrialUsageInSecondsAfterReset;
            }

            return !IsInFirst24HourTrialPeriod();
        }

        public void OpenTrialDialog()
        {
            var hasBeenReset = GetCachedHasTrialToolUsageCounterBeenReset();
            var hasCounterExceededMinimumTime = HasTrialCounterMinimumTimeExceeded();

            var hasExceededTrial = IsTrialUsageExceeded();
            // The extend option is offered only when the 24-hour trial is over, usage has stayed
            // at or below 240 seconds, and no reset has happened yet.
            if (hasExceededTrial && !hasCounterExceededMinimumTime && !hasBeenReset)
            {
                dialogService.Value.OpenTrialMessage(
                    false,
                    model => 
                    {
                        analyticsService.Value.LogButtonEvent("TrialDialog", "Start Purchase");
                        this.purchaseService.StartPurchase();                        
                    }, 
                    model => { analyticsService.Value.LogButtonEvent("TrialDialog", "Decline Purchase"); }, 
                    model => 
                    { 
                        analyticsService.Value.LogButtonEvent("TrialDialog", "Extend Trial");
                        this.ResetTrial();
                    }, 
                    hasExceededTrial);
            }
            else
            {
                dialogService.Value.OpenTrialMessage(
                    false,
                    model => 
                    { 
                        analyticsService.Value.LogButtonEvent("TrialDialog", "Start Purchase");
                        this.purchaseService.StartPurchase();
                    },
                    model => { analyticsService.Value.LogButtonEvent("TrialDialog", "Decline Purchase"); },
                    null,
                    hasExceededTrial);
            }
        }

        public void EnsureFirstStartupTimeIsSet()
        {
            if (!this.IsFirstStartupTimeSet())
            {
                // Stored as UTC ticks, which IsInFirst24HourTrialPeriod reads back with
                // DateTimeKind.Utc.
                userSettings.FirstStartupUtcTimeInTicks = DateTime.UtcNow.Ticks;
            }
        }

        public bool IsInFirst24HourTrialPeriod()
        {
            if (!this.IsFirstStartupTimeSet())
            {
                // No recorded startup time counts as still inside the trial.
                return true;
            }

            var startupTime = new DateTime(userSettings.FirstStartupUtcTimeInTicks, DateTimeKind.Utc);
            var realtimeTrialPeriodDuration = DateTime.UtcNow - startupTime;

            // A startup time later than the current clock gives a negative duration, which falls
            // outside the window and so counts as exceeded. A time 25 hours after startup also
            // returns false.
            return realtimeTrialPeriodDuration.TotalHours >= 0 && realtimeTrialPeriodDuration.TotalHours <= 24;
        }

        public void OpenTrialExplanationDialog()
        {
            var hasExceededTrial = IsTrialUsageExceeded();

            // The explanation dialog never offers the extend option, since that callback is null.
            dialogService.Value.OpenTrialMessage(
                true,
                model =>
                {
                    analyticsService.Value.LogButtonEvent("TrialExplanationDialog", "Start Purchase");
                    this.purchaseService.StartPurchase();
                },
                model => { analyticsService.Value.LogButtonEvent("TrialExplanationDialog", "Decline Purchase"); },
                null,
                hasExceededTrial);
        }

        public bool HasTrialCounterMinimumTimeExceeded()
        {
            // Example: 240 seconds returns false and 241 returns true.
            return userSettings.TrialToolUsageCounter > MinimumFirst24HoursTrialUsageInSeconds;
        }

        public void AddTrialToolUsageSeconds(int seconds)
        {
            var trialUsageCounter = userSettings.TrialToolUsageCounter;
            userSettings.TrialToolUsageCounter = trialUsageCounter + seconds;
        }

        private bool IsFirstStartupTimeSet()
        {
            // Zero ticks stands for unset, so EnsureFirstStartupTimeIsSet writes the time only
            // once.
            return userSettings.FirstStartupUtcTimeInTicks > 0;
        }

        private void ResetTrial()
        {
            userSettings.HasTrialToolUsageCounterBeenReset = true;
            hasTrialToolUsageCounterBeenResetCache = true;
            userSettings.TrialToolUsageCounter = 0;
            this.messenger.Value.Publish(new HasMicTrialLockChangedMessage(this));
        }

        private bool GetCachedHasTrialToolUsageCounterBeenReset()
        {
            if (!this.hasTrialToolUsageCounterBeenResetCache.HasValue)
            {
                this.hasTrialToolUsageCounterBeenResetCache = userSettings.HasTrialToolUsageCounterBeenReset;
            }

            return this.hasTrialToolUsageCounterBeenResetCache.Value;
        }
    }
}
