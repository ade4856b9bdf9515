/*
 * Exposes persisted app settings as typed properties, each reading and writing Xamarin.Essentials
 * Preferences under a fixed key string. Nothing is cached: every get reads the store, every set
 * writes through at once, and separate UserSettings instances see the same values. Reading a key
 * that was never written returns the default passed to Preferences.Get, which is false, 0, 0L or
 * an empty string. The key strings are what gets persisted, so renaming one makes earlier stored
 * values unreachable.
 */
using System;
using Xamarin.Essentials;

namespace VelroZa.Core.Settings
{
    internal class UserSettings
    {
        /// <summary>
        /// These fields hold key strings, not values; each is the persisted name for one property
        /// below.
        /// </summary>
        readonly string isPurchaseConfirmedKey = "IsPurchaseConfirmed";
        readonly string isDisclaimerConfirmedKey = "IsDisclaimerConfirmed";
        readonly string isHowToUseTheAppShownKey = "IsHowToUseTheAppShown";
        readonly string isFinalNotesShownKey = "IsFinalNotesShown";
        readonly string isWorkInProgressConfirmedKey = "IsWorkInProgressConfirmed";

        /// <summary>
        /// Usage and start counters all default to 0 on a fresh install.
        /// </summary>
        readonly string trialToolUsageCounterKey = "TrialToolUsageCounter";
        readonly string appAsTrialStartCounterKey = "AppAsTrialStartCounter";
        readonly string appAsPurchasedStartCounterKey = "AppAsPurchasedStartCounter";
        readonly string startCounterAsPurchasedWhenRequestedForRatingKey = "StartCounterAsPurchasedWhenRequestedForRating";
        readonly string lastStartCountWhenDetailPageAskedReviewKey = "LastStartCountWhenDetailPageAskedReview";

        readonly string previousAppVersionKey = "PreviousAppVersion";
        readonly string firstStartupUtcTimeInTicksKey = "FirstStartupUtcTimeInTicks";

        /// <summary>
        /// This key and the one two lines below are stored under names unlike their property names
        /// (IsAppRated and IsAppRatePageOpened). Keep the strings as they are, because stored data
        /// is found by them.
        /// </summary>
        readonly string hasAppRateQuestionEverBeenAskedKey = "IsAppRated";
        readonly string isAppShareQuestionAskedKey = "IsAppShareQuestionAsked";
        readonly string hasAppRatePageEverBeenOpenedKey = "IsAppRatePageOpened";
        readonly string userLikedAppKey = "UserLikedApp";
        readonly string userNotLikedAppKey = "UserNotLikedApp";
        readonly string doNotAskForRatingAgainKey = "DoNotAskForRatingAgain";

        readonly string isTourCompletedKey = "IsTourCompleted";
        readonly string tourStepKey = "TourStep";
        readonly string isWelcomeReleaseMessageShownKey = "IsWelcomeReleaseMessageShown";
        readonly string isFirstTryMessageShownKey = "IsFirstTryMessageShown";
        readonly string hasTrialToolUsageCounterBeenResetKey = "HasTrialToolUsageCounterBeenReset";

        readonly string lastMicrophoneUsageKey = "LastMicrophoneUsage";
        readonly string languageCodeKey = "languageCode";

        /// <summary>
        /// Unlike the others these lack a Key suffix, but they also hold key strings: AppInstanceId
        /// is stored under "appUid" and CouponCode under "couponCode".
        /// </summary>
        readonly string appInstanceId = "appUid";
        readonly string couponCode = "couponCode";

        readonly string startedFromUrl = "startedFromUrl";

        readonly string askedPreferredLanguageWhenDeviceLanguageWasAvailableKey =
            "AskedPreferredLanguageWhenDeviceLanguageWasAvailable";


        public bool IsPurchaseConfirmed
        {
            get => Preferences.Get(isPurchaseConfirmedKey, false);
            set => Preferences.Set(isPurchaseConfirmedKey, value);
        }

        public bool IsDisclaimerConfirmed
        {
            get => Preferences.Get(isDisclaimerConfirmedKey, false);
            set => Preferences.Set(isDisclaimerConfirmedKey, value);
        }

        public bool IsHowToUseTheAppShown
        {
            get => Preferences.Get(isHowToUseTheAppShownKey, false);
            set => Preferences.Set(isHowToUseTheAppShownKey, value);
        }

        public bool IsFinalNotesShown
        {
            get => Preferences.Get(isFinalNotesShownKey, false);
            set => Preferences.Set(isFinalNotesShownKey, value);
        }

        public bool IsWorkInProgressConfirmed
        {
            get => Preferences.Get(isWorkInProgressConfirmedKey, false);
            set => Preferences.Set(isWorkInProgressConfirmedKey, value);
        }

        public bool IsTourCompleted
        {
            get => Preferences.Get(isTourCompletedKey, false);
            set => Preferences.Set(isTourCompletedKey, value);
        }

        public bool IsWelcomeReleaseMessageShown
        {
            get => Preferences.Get(isWelcomeReleaseMessageShownKey, false);
            set => Preferences.Set(isWelcomeReleaseMessageShownKey, value);
        }

        public bool IsFirstTryMessageShown
        {
            get => Preferences.Get(isFirstTryMessageShownKey, false);
            set => Preferences.Set(isFirstTryMessageShownKey, value);
        }

        /// <summary>
        /// Starts at 0 on a fresh install; nothing here bounds its range.
        /// </summary>
        public int TourStep
        {
            get => Preferences.Get(tourStepKey, 0);
            set => Preferences.Set(tourStepKey, value);
        }

        /// <summary>
        /// There is no increment helper here, so updating the counter is a get followed by a set,
        /// which are two separate Preferences calls.
        /// </summary>
        public int TrialToolUsageCounter
        {
            get => Preferences.Get(trialToolUsageCounterKey, 0);
            set => Preferences.Set(trialToolUsageCounterKey, value);
        }

        public bool HasTrialToolUsageCounterBeenReset
        {
            get => Preferences.Get(hasTrialToolUsageCounterBeenResetKey, false);
            set => Preferences.Set(hasTrialToolUsageCounterBeenResetKey, value);
        }

        /// <summary>
        /// Trial starts and purchased starts are kept in separate counters.
        /// </summary>
        public int AppAsTrialStartCounter
        {
            get => Preferences.Get(appAsTrialStartCounterKey, 0);
            set => Preferences.Set(appAsTrialStartCounterKey, value);
        }

        public int AppAsPurchasedStartCounter
        {
            get => Preferences.Get(appAsPurchasedStartCounterKey, 0);
            set => Preferences.Set(appAsPurchasedStartCounterKey, value);
        }

        /// <summary>
        /// Holds an empty string until a version is first stored.
        /// </summary>
        public string PreviousAppVersion
        {
            get => Preferences.Get(previousAppVersionKey, string.Empty);
            set => Preferences.Set(previousAppVersionKey, value);
        }

        /// <summary>
        /// The 0L default selects the long overload of Preferences.Get; a plain 0 would read the
        /// value as an int instead.
        /// </summary>
        public long FirstStartupUtcTimeInTicks
        {
            get => Preferences.Get(firstStartupUtcTimeInTicksKey, 0L);
            set => Preferences.Set(firstStartupUtcTimeInTicksKey, value);
        }

        public bool HasAppRateQuestionEverBeenAsked
        {
            get => Preferences.Get(hasAppRateQuestionEverBeenAskedKey, false);
            set => Preferences.Set(hasAppRateQuestionEverBeenAskedKey, value);
        }

        public bool IsAppShareQuestionAsked
        {
            get => Preferences.Get(isAppShareQuestionAskedKey, false);
            set => Preferences.Set(isAppShareQuestionAskedKey, value);
        }

        public bool HasAppRatePageEverBeenOpened
        {
            get => Preferences.Get(hasAppRatePageEverBeenOpenedKey, false);
            set => Preferences.Set(hasAppRatePageEverBeenOpenedKey, value);
        }

        /// <summary>
        /// UserLikedApp and UserNotLikedApp are independent keys, so both can be false, and nothing
        /// here stops both from being true.
        /// </summary>
        public bool UserLikedApp
        {
            get => Preferences.Get(userLikedAppKey, false);
            set => Preferences.Set(userLikedAppKey, value);
        }

        public bool UserNotLikedApp
        {
            get => Preferences.Get(userNotLikedAppKey, false);
            set => Preferences.Set(userNotLikedAppKey, value);
        }

        public int LastStartCountWhenDetailPageAskedReview
        {
            get => Preferences.Get(lastStartCountWhenDetailPageAskedReviewKey, 0);
            set => Preferences.Set(lastStartCountWhenDetailPageAskedReviewKey, value);
        }
        
        public bool DoNotAskForRatingAgain
        {
            get => Preferences.Get(doNotAskForRatingAgainKey, false);
            set => Preferences.Set(doNotAskForRatingAgainKey, value);
        }

        /// <summary>
        /// The value is stored as UTC ticks in a long. The setter converts with ToUniversalTime,
        /// which treats Local and Unspecified kinds as local time and keeps a Utc value as it is.
        /// With nothing stored, the getter builds ticks 0, which is DateTime.MinValue with Utc
        /// kind.
        /// </summary>
        public DateTime LastMicrophoneUsageUtcTime
        {
            get
            {
                var lastUsageInTicks = Preferences.Get(lastMicrophoneUsageKey, 0L);
                return new DateTime(lastUsageInTicks, DateTimeKind.Utc);
            }
            set
            {
                var lastUsageInTicks = value.ToUniversalTime().Ticks;
                Preferences.Set(lastMicrophoneUsageKey, lastUsageInTicks);
            }
        }

        public string LanguageCode
        {
            get => Preferences.Get(languageCodeKey, string.Empty);
            set => Preferences.Set(languageCodeKey, value);
        }

        public bool AskedPreferredLanguageWhenDeviceLanguageWasAvailable
        {
            get => Preferences.Get(askedPreferredLanguageWhenDeviceLanguageWasAvailableKey, false);
            set => Preferences.Set(askedPreferredLanguageWhenDeviceLanguageWasAvailableKey, value);
        }

        /// <summary>
        /// Empty until CouponService generates a GUID string and stores it on its first server
        /// request; after that it stays fixed for this install.
        /// </summary>
        public string AppInstanceId
        {
            get => Preferences.Get(appInstanceId, string.Empty);
            set => Preferences.Set(appInstanceId, value);
        }

        /// <summary>
        /// CouponService writes this only after a server success and resets it to empty on
        /// rejection; an empty or whitespace value means no coupon.
        /// </summary>
        public string CouponCode
        {
            get => Preferences.Get(couponCode, string.Empty);
            set => Preferences.Set(couponCode, value);
        }

        /// <summary>
        /// Holds a launch URL until CouponService.CheckRegisteredStartUrlForCoupon reads it and
        /// sets it back to empty.
        /// </summary>
        public string StartedFromUrl
        {
            get => Preferences.Get(startedFromUrl, string.Empty);
            set => Preferences.Set(startedFromUrl, value);
        }
    }
}
