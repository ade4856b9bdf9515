/*
 * Drives the options menu through the host process with HostSession. It checks the dumped screens,
 * the log on standard error and the preferences.json left in the data folder. One test instead
 * builds the platform purchase service in this process by reflection, with an in-memory key store.
 * Some unpaid sessions are dated two days back so the trial is over. MenuPurchasedJobTests sets
 * Purchased so the startup hook grants the full version, and runs two starts of one session to see
 * the counters carry over.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Linq;
using Plugin.InAppBilling;
using VelroZa.Core.Data;
using VelroZa.Core.Services;
using VelroZa.Core.Settings;
using VelroZa.Services;
using Xunit;
using static VelroZa.Tests.HostSession;

namespace VelroZa.Tests
{
    /// <summary>
    /// The overview's options menu and the dialogs and services behind it, used as a user would.
    /// </summary>
    public class MenuJobTests
    {
        [Fact]
        public void InfoDialogsShowTheManifestVersionAndTheirTexts()
        {
            // The expected version is read from the android:versionName attribute of the manifest
            // found next to the host assembly.
            var manifest = XDocument.Load(Path.Combine(Path.GetDirectoryName(typeof(Host.Program).Assembly.Location), "Properties", "AndroidManifest.xml")).Root;
            var version = (string)manifest.Attribute(XName.Get("versionName", "http://schemas.android.com/apk/res/android"));

            // Menu items 1, 2, 9 and 3 each open a dialog that the positive button closes;
            // screens[4] follows the last close.
            var screens = Screens(HostSession.Answered().Start(null, "item 1", "screen", "button positive", "item 2", "screen", "button positive",
                "item 9", "screen", "button positive", "item 3", "screen", "button positive", "screen"));

            // The two spaces between name and version belong to the shown title.
            Assert.Contains($"TextView \"PriteBex  v{version}\"", Dialog(screens[0]));
            Assert.Contains("TextView \"Privacy\"", Dialog(screens[0]));
            Assert.Contains("TextView \"How it works\"", Dialog(screens[1]));
            Assert.Contains("TextView \"Tap the microphone to start listening.\"", Dialog(screens[2]));
            Assert.Contains("The app is no medical device and gives no medical advice.", Dialog(screens[3]));
            Assert.Contains("Button #android:id/button1 \"I understand\"", Dialog(screens[3]));
            Assert.DoesNotContain("dialog:", screens[4]);
        }

        [Fact]
        public void LanguageListRestartsTheOverviewInGermanAndWritesArabicRightToLeft()
        {
            // The list shows the chosen language first, then the phone's (English here), then the rest.
            var session = HostSession.Answered();
            // LANG and LC_ALL make the phone's language English for the host.
            session.Settings["LANG"] = session.Settings["LC_ALL"] = "en_US.UTF-8";
            // List positions count from 0 with English first. Example with keys en, ar, de: the
            // first list is en, ar, de, so german is 1 + 1 = 2. After German is chosen the list is
            // de, en, ar, so arabic is 0 + 2 = 2.
            var others = StringResources.Languages.Keys.Where(code => code != "en" && code != "de").ToList();
            var german = StringResources.Languages.Keys.Where(code => code != "en").ToList().IndexOf("de") + 1;
            var arabic = others.IndexOf("ar") + 2;

            // Item 10 opens the language list; choosing an entry restarts the overview, hence the
            // waits.
            var screens = Screens(session.Start(null, "item 10", $"list LanguageSelectionList {german}", "wait 2500", "screen",
                "item 10", $"list LanguageSelectionList {arabic}", "wait 2500", "item 1", "screen"));

            // After the restart the overview is resumed with no back stack, and its menu and coach
            // text are in German.
            Assert.StartsWith("PriteBex.Droid.Views.MoodOverviewView (resumed)", screens[0]);
            Assert.DoesNotContain("stack:", screens[0]);
            Assert.Contains("item 9 \"Anleitung\"", screens[0]);
            Assert.Contains("item 4 \"Vollversion kaufen\"", screens[0]);
            Assert.Contains("#coach_message_textview \"TIPPE AUF DAS MIKROFON, UM ZU STARTEN\"", screens[0]);
            // The restart shows only in the host's log on standard error.
            Assert.Contains("{action: RestartActivity() - Finish()}", session.Log);
            // Once Arabic is chosen, the info dialog's content is laid out right to left.
            Assert.Contains("LinearLayout #dialog_markdown_content_placeholder (rtl)", Dialog(screens[1]));
            Assert.Equal("ar", session.Preferences()["languageCode"]);
        }

        [Fact]
        public void UnpaidUserSeesTheCancelledPurchaseFindsNothingToRecoverAndCanExtendTheTrialOnce()
        {
            var session = HostSession.Answered($",\"FirstStartupUtcTimeInTicks\":\"{DateTime.UtcNow.AddDays(-2).Ticks}\"");

            // The steps and their screens: Buy fails as cancelled (screens[0]) and Restore finds
            // nothing (the locked overview, screens[1]). Tapping the hungry view opens the trial
            // dialog (screens[2]), and Close dismisses it (screens[3]). Buy from that dialog fails
            // again (screens[4]). Extend trial unlocks the microphone (screens[5]).
            var output = session.Start(null, "item 4", "wait 500", "screen", "button positive", "item 7", "wait 500", "screen",
                "tap hungry_layout/touchView", "screen", "button negative", "screen",
                "tap hungry_layout/touchView", "button positive", "wait 500", "screen", "button positive",
                "tap hungry_layout/touchView", "button neutral", "screen");
            var screens = Screens(output);

            Assert.Contains("#dialog_message \"The purchase was cancelled or not finished.\"", Dialog(screens[0]));
            Assert.Contains("[toast] No earlier purchase was found.", output);
            Assert.Contains("item 4 \"Buy the full version\"", screens[1]);
            Assert.Contains("item 7 \"Restore purchase\"", screens[1]);
            // Item 5, the rating item, is not offered to an unpaid user.
            Assert.DoesNotContain("item 5 ", screens[1]);
            Assert.Contains("IsMicBtnLocked=True", screens[1]);
            Assert.Contains("Your free trial time is used up. You can extend it once", Dialog(screens[2]));
            Assert.Contains("Button #android:id/button3 \"Extend trial\"", Dialog(screens[2]));
            Assert.Contains("Button #android:id/button2 \"Close\"", Dialog(screens[2]));
            Assert.Contains("Button #android:id/button1 \"Buy\"", Dialog(screens[2]));
            Assert.DoesNotContain("dialog:", screens[3]);
            Assert.Contains("#dialog_message \"The purchase was cancelled or not finished.\"", Dialog(screens[4]));
            Assert.DoesNotContain("dialog:", screens[5]);
            Assert.Contains("IsMicBtnLocked=False", screens[5]);
            // Neither the failed buys nor the restore stored the full-version product in the
            // session's accounts.json.
            Assert.DoesNotContain(StartupHook.FullVersion, File.ReadAllText(Path.Combine(session.DataFolder, "accounts.json")));
        }

        [Fact]
        public void FeedbackOpensTheMailAndEachShareThanksBeforeItOpensItsTarget()
        {
            // Item 6 sends a mailto intent. Then each share button of item 8's dialog is tapped in
            // turn, its thanks dialog closed with positive and the share dialog with negative.
            var output = HostSession.Answered().Start(null, "item 6", "wait 500",
                "item 8", "screen", "tap share_facebook_button", "wait 800", "screen", "button positive", "button negative",
                "item 8", "tap share_twitter_button", "wait 800", "screen", "button positive", "button negative",
                "item 8", "tap share_other_button", "wait 800", "screen");
            // A screen's text runs until the next dump, so each share's intent is found in the
            // screen before the one that shows its thanks.
            var screens = Screens(output);
            var facebookApp = HostSession.Answered();
            // A second session lists the first share button's app as installed; that share then
            // goes out as a plain-text SEND intent with the site link instead of the web sharer.
            facebookApp.Settings["ANDROID_APPS"] = "com.facebook.katana";
            var installed = facebookApp.Start(null, "item 8", "tap share_facebook_button", "wait 800");

            Assert.Contains("[intent] android.intent.action.SENDTO mailto:", output);
            Assert.Contains("Button #share_twitter_button \"Twitter\"", Dialog(screens[0]));
            var thanks = "TextView \"Thank you for supporting PriteBex.";
            Assert.Contains(thanks, screens[1]);
            Assert.Contains("[intent] android.intent.action.VIEW https://www.facebook.com/sharer/sharer.php?u=https%3A%2F%2Fwww.app-site.example", screens[0]);
            Assert.Contains(thanks, screens[2]);
            Assert.Contains("[intent] android.intent.action.VIEW https://twitter.com/intent/tweet?url=", screens[1]);
            Assert.Contains(thanks, screens[3]);
            Assert.Contains("[intent] android.intent.action.SEND text/plain android.intent.extra.SUBJECT=An app that tells why a baby cries", screens[2]);
            Assert.Contains("[intent] android.intent.action.SEND text/plain android.intent.extra.TEXT=https://www.app-site.example", installed);
            Assert.DoesNotContain("facebook.com/sharer", installed);
        }

        [Fact]
        public void CouponLinkAndScannedCouponAreRefusedWithTheLicenceHostsMessage()
        {
            // The temporary file holds what the host's camera returns as a scan: the same coupon
            // link.
            var camera = Path.GetTempFileName();
            File.WriteAllText(camera, "http://app.example/coupon?code=12x9AB");
            var session = HostSession.Answered();
            session.Settings["ANDROID_CAMERA"] = camera;

            // The link is also the start intent's data, so the first refusal comes at start. The
            // second comes after tapping the fifth TextView of the info dialog, with the camera
            // set to return the link.
            var output = session.Start("http://app.example/coupon?code=12x9AB", "wait 2500", "screen", "button positive",
                "item 1", "tap dialog_markdown_content_placeholder/TextView 5", "wait 1000", "screen");
            var screens = Screens(output);
            // Deleted only now, because Start returns once the host has exited.
            File.Delete(camera);

            var refusal = "#dialog_message \"The store cannot be reached. Please check your internet connection and try again.\"";
            Assert.Contains("[toast] Buy the full version", output);
            Assert.Contains(refusal, Dialog(screens[0]));
            Assert.Contains("TextView \"PriteBex  v", screens[1]);
            Assert.Contains(refusal, Dialog(screens[1]));
            // n mentions of the licence host split the output into n + 1 parts, so this asks for
            // exactly two tries, one per coupon.
            Assert.Equal(2, output.Split("(licenses.example:443)").Length - 1);
            var preferences = session.Preferences();
            // After the refusals the start link is cleared and no coupon code is kept.
            Assert.Equal(string.Empty, preferences["startedFromUrl"]);
            Assert.False(preferences.ContainsKey("couponCode") && preferences["couponCode"].Length > 0);
            Assert.Contains("item 4 \"Buy the full version\"", screens[1]);
        }

        [Fact]
        public async Task BuyingWhatTheStoreAlreadyOwnsRestoresItQuietlyAndRecoverThenConfirmsIt()
        {
            // The billing plugin owns the full version before the service starts, while the stored
            // purchase confirmation is set false.
            TestApp.Reset();
            TestApp.Register<ICouponService>();
            CrossInAppBilling.AddOwnedProductForTest(StartupHook.FullVersion);
            // The later new UserSettings() reads back what the service stored, so this instance's
            // write is seen there.
            new UserSettings { IsPurchaseConfirmed = false };
            var keys = new KeyStore();
            // PurchaseService is reached by reflection from the app assembly and built with null
            // and the in-memory key store.
            var type = typeof(PriteBex.Droid.SplashScreen).Assembly.GetType("PriteBex.Droid.Services.PurchaseService");
            var purchase = (IPurchaseService)Activator.CreateInstance(type, null, keys);
            await purchase.Init();
            // Right after Init the service still reports a trial although the store owns the
            // product.
            Assert.True(purchase.IsTrial);

            // Buying an owned product restores it with no toast or dialog: the key is stored and
            // the purchase confirmed.
            await purchase.StartPurchase();

            Assert.False(purchase.IsTrial);
            Assert.False(string.IsNullOrEmpty(keys.RetrieveKey(StartupHook.FullVersion)));
            Assert.True(new UserSettings().IsPurchaseConfirmed);
            Assert.Empty(TestApp.Get<IToastDisplayer>().Calls);
            Assert.Empty(TestApp.Get<IDialogService>().Calls);

            // Only the explicit check tells the user, with one purchased-message dialog.
            await purchase.StartCheckIfPurchased();

            Assert.Equal(nameof(IDialogService.OpenPurchasedMessage), Assert.Single(TestApp.Get<IDialogService>().Calls).Name);
            Assert.Empty(TestApp.Get<IToastDisplayer>().Calls);
        }

        /// <summary>
        /// A missing key reads as an empty string, which the IsNullOrEmpty check relies on.
        /// </summary>
        private sealed class KeyStore : IKeyService
        {
            private readonly Dictionary<string, string> keys = new Dictionary<string, string>();

            public void SaveKey(string name, string value) => keys[name] = value;

            public string RetrieveKey(string name) => keys.TryGetValue(name, out var value) ? value : string.Empty;
        }
    }

    /// <summary>
    /// The purchased user (HostSession.Purchased): asked to rate at one start and to share at a later
    /// one, and rating from the menu.
    /// </summary>
    public class MenuPurchasedJobTests
    {
        [Fact]
        public void PurchasedUserIsAskedToRateThenToShareAtTheirStartCountsKeepsDoNotAskAgainAndRatesFromTheMenu()
        {
            // Never asked; the first start counts as trial until the store's answer, the second is the 15th purchased one.
            var session = HostSession.Answered(",\"AppAsPurchasedStartCounter\":\"14\"");
            // Every start of this session loads the startup hook, which gives the billing plugin
            // the full version.
            session.Purchased = true;

            // First start: the rating question (first[0]), its checkbox ticked (first[1]), then
            // after the positive answer a follow-up dialog whose checkbox is unticked again
            // (first[2]), closed with negative.
            var first = Screens(session.Start(null, "wait 1000", "screen", "tap dialog_checkbox", "screen", "button positive", "screen", "button negative"));
            // Read between the starts, because the preferences checked at the end are those after
            // the second start.
            var doNotAskAgain = session.Preferences()["DoNotAskForRatingAgain"];
            // Second start: the share question (second[0]), closed with negative (second[1]); then
            // item 5 opens the store page and a thanks dialog (second[2]).
            var second = Screens(session.Start(null, "wait 1000", "screen", "button negative", "screen", "item 5", "wait 500", "screen"));

            Assert.Contains("item 5 \"Rate us\"", first[0]);
            // A purchased user's menu offers neither buy nor restore.
            Assert.DoesNotContain("item 4 ", first[0]);
            Assert.DoesNotContain("item 7 ", first[0]);
            Assert.Contains("#dialog_message \"Do you like the app?\"", Dialog(first[0]));
            Assert.Contains("CheckBox #dialog_checkbox \"Do not ask again\" [unchecked]", first[0]);
            Assert.Contains("CheckBox #dialog_checkbox \"Do not ask again\" [checked]", first[1]);
            Assert.Equal("True", doNotAskAgain);
            Assert.Contains("#dialog_message \"Glad to hear it!", Dialog(first[2]));
            Assert.Contains("CheckBox #dialog_checkbox \"Do not ask again\" [unchecked]", first[2]);
            // At the second start only the share question shows; the rating question does not come
            // again.
            Assert.Single(Dialogs(second[0]));
            Assert.Contains("#dialog_message \"Does the app help you? Please tell other parents about it.\"", Dialog(second[0]));
            Assert.Contains("Button #share_facebook_button", Dialog(second[0]));
            Assert.DoesNotContain("dialog:", second[1]);
            Assert.Contains("[intent] android.intent.action.VIEW market://details?id=", second[1]);
            Assert.Contains("TextView \"Thank you for supporting PriteBex.", Dialog(second[2]));
            var settings = session.Preferences();
            Assert.Equal("True", settings["DoNotAskForRatingAgain"]);
            Assert.Equal("True", settings["IsAppShareQuestionAsked"]);
            Assert.Equal("True", settings["IsAppRatePageOpened"]);
            Assert.Equal("15", settings["AppAsPurchasedStartCounter"]);
            // The host's log on standard error must not mention an exception at any step of either
            // start.
            Assert.DoesNotContain("Exception", session.Log);
        }
    }
}
