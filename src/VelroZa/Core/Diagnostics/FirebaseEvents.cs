/*
 * String constants for Firebase Analytics: FirebaseEvents holds event names and FirebaseParams
 * holds parameter names. Changing a value renames what gets logged, so new events no longer group
 * with earlier ones in reports.
 */
namespace VelroZa.Core.Diagnostics
{
    public static class FirebaseEvents
    {
        public const string ScreenView = "screen_view";
        public const string DialogView = "dialog_view";
        public const string PlatformDialogView = "os_view";
        public const string TapAction = "tap_action";
        public const string PurchaseAction = "purchase_action";
        public const string ShareAction = "share_action";
        public const string RatingAction = "rate_action";
        public const string MicRecognitionAction = "recognition_action";
        public const string DebugInfo = "debug_info";
    }

    public static class FirebaseParams
    {
        public const string UsageAfterPurchaseCounter = "usage_after_purchase";
        public const string RatingOnUserRequest = "user_requested_rating_view";
        public const string FeedbackOnUserRequest = "user_requested_feedback_view";
    }
}
