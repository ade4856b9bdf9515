/*
 * Checks, registers and overwrites coupon codes by posting them as JSON to a licensing server, and
 * keeps the accepted code in persisted user settings. Every server check goes through
 * ValidateOnline, which splits the code into partner id and key, adds a per-install id and maps
 * the HTTP outcome to a status code. A success stores the code. On failure HandleErrorCodes may
 * clear it and show a toast and a dialog. A coupon can also arrive through a start URL:
 * RegisterStartUrl persists it, CheckRegisteredStartUrlForCoupon consumes it later, and
 * RegisterCouponCodeByUrlAsync waits, shows a toast, then runs RegisterCouponCode on the UI
 * thread.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using VelroZa.Core.Common;
using VelroZa.Core.Data;
using VelroZa.Core.Settings;
using VelroZa.Services;
using Newtonsoft.Json;
using MvvmCross;

namespace VelroZa.Core.Services
{
    public class CouponService : ICouponService
    {
        [Serializable]
        class Coupon
        {
            public string Key { get; set; }
            public int PartnerId { get; set; }
            public string AppinstanceId { get; set; }
        }

        /// <summary>
        /// All three endpoints receive the same Coupon body. ValidateStoredCode uses validate,
        /// RegisterCouponCode uses register and OverwriteCouponCode uses overwrite.
        /// </summary>
        private const string UrlValidate = "https://licenses.example/Licenses?action=validate";
        private const string UrlRegister = "https://licenses.example/Licenses?action=register";
        private const string UrlOverwrite = "https://licenses.example/Licenses?action=overwrite";

        /// <summary>
        /// UserSettings reads and writes Preferences on every access, so this instance holds no
        /// state of its own and sees values written elsewhere.
        /// </summary>
        private readonly UserSettings _userSettings = new UserSettings();
        /// <summary>
        /// Lazy defers the IoC lookup until the first .Value use, so constructing this service does
        /// not need these registrations to exist yet.
        /// </summary>
        private readonly Lazy<IToastDisplayer> _toastDisplayer = new Lazy<IToastDisplayer>(() => Mvx.IoCProvider.Resolve<IToastDisplayer>());
        private readonly Lazy<IPurchaseService> _purchaseService = new Lazy<IPurchaseService>(() => Mvx.IoCProvider.Resolve<IPurchaseService>());

        /// <summary>
        /// A whitespace-only value counts as no code, which matches the empty string
        /// HandleErrorCodes writes when it discards a code.
        /// </summary>
        public bool HasStoredCouponCode()
        {
            return !string.IsNullOrWhiteSpace(_userSettings.CouponCode);
        }
        
        /// <summary>
        /// Rechecks the persisted code against the server. HandleErrorCodes runs with its defaults
        /// here, so connection and bad-request failures stay silent, while 404, 409 and 403 clear
        /// the code and show a message.
        /// </summary>
        public async Task<bool> ValidateStoredCode()
        {
            if (!HasStoredCouponCode())
                return false;

            var statusCode = await ValidateOnline(_userSettings.CouponCode, UrlValidate);

            if (statusCode == HttpStatusCode.OK)
                return true;

            HandleErrorCodes(statusCode);

            return false;
        }

        #region StartUrl

        /// <summary>
        /// Whitespace-only URLs are ignored, so an empty launch does not overwrite an earlier
        /// stored URL.
        /// </summary>
        public void RegisterStartUrl(string url)
        {
            if (!string.IsNullOrWhiteSpace(url))
            {
                _userSettings.StartedFromUrl = url;
            }
        }

        public void CheckRegisteredStartUrlForCoupon()
        {
            var url = _userSettings.StartedFromUrl;
            if (!string.IsNullOrWhiteSpace(url))
            {
                // The URL is cleared before the call, so each stored URL is processed once even if
                // registration then fails.
                _userSettings.StartedFromUrl = string.Empty;
                // The call is not awaited because the method is async void, so this returns before
                // the waits and the server request finish.
                RegisterCouponCodeByUrlAsync(url, 1);
            }
        }

        /// <summary>
        /// A code that is already stored wins, so a URL never replaces it. Total wait before the
        /// request is 500 ms plus secondsDelay seconds, with the toast shown in between; for
        /// secondsDelay 1 that is 1.5 s.
        /// </summary>
        public async void RegisterCouponCodeByUrlAsync(string url, int secondsDelay)
        {
            if (HasStoredCouponCode())
                return;

            if (url == null)
                return;

            // delay used, otherwise it might fail silently (?)
            await Task.Delay(500);

            var strCheckPackage =
                StringResources.Values["ApplicationBarMenuItem.Purchase.Button"];
            _toastDisplayer.Value.ShowToast(string.Empty, strCheckPackage);
            await Task.Delay(secondsDelay * 1000);

            // RegisterCouponCode shows toasts and dialogs, so it is marshalled onto the UI thread,
            // and its bool result is discarded.
            UiDispatcher.BeginInvokeOnUiThread(async () => await RegisterCouponCode(url));
        }

        public async Task<bool> RegisterCouponCode(string couponUrl)
        {
            if (string.IsNullOrWhiteSpace(couponUrl))
                return false;

            // Everything after the first case-insensitive "code=" becomes the coupon; for a URL
            // ending in "?Code=12xAB" the code is "12xAB".
            var substr = "code=";
            var startPos = couponUrl.IndexOf(substr, StringComparison.OrdinalIgnoreCase);
            if (startPos < 0)
                return false;

            var couponCode = couponUrl.Substring(startPos + substr.Length);
            var statusCode = await ValidateOnline(couponCode, UrlRegister);

            if (statusCode == HttpStatusCode.OK)
            {
                // The license is rechecked only after ValidateOnline has already stored the new
                // code.
                await _purchaseService.Value.CheckLicenseAsync();
                var strPurchaseText = StringResources.Values["PurchaseMessage.PurchaseCompleted"];
                _toastDisplayer.Value.ShowToast(string.Empty, strPurchaseText);

                // Show message through MessageBox because the startup-message shows at a wrong time or not at all
                _purchaseService.Value.ShowPurchasedMessage();

                return true;
            }
            else
            {
                // Passing showConnectionErrors true makes network and bad-request failures visible
                // here, unlike in ValidateStoredCode.
                HandleErrorCodes(statusCode, true, false); 
            }

            return false;
        }

        /// <summary>
        /// There is no empty check: a null or malformed code still reaches the server, as the empty
        /// Coupon returned by CreateCoupon's catch.
        /// </summary>
        public async Task<bool> OverwriteCouponCode(string couponCode)
        {
            var statusCode = await ValidateOnline(couponCode, UrlOverwrite);

            if (statusCode == HttpStatusCode.OK)
            {
                await _purchaseService.Value.CheckLicenseAsync();
                var strPurchaseText = StringResources.Values["PurchaseMessage.PurchaseCompleted"];
                _toastDisplayer.Value.ShowToast(string.Empty, strPurchaseText);
                
                // Show message through MessageBox because the startup-message shows at a wrong time or not at all
                _purchaseService.Value.ShowPurchasedMessage();

                return true;
            }
            else
            {
                // isOverwriting true switches the 409 message to the usage-exceeded text instead
                // of the already-used text.
                HandleErrorCodes(statusCode, true, true);
            }

            return false;
        }


        /// <summary>
        /// 404, 409 and 403 discard the stored code and set a message. 400 and every other status
        /// only set one when showConnectionErrors is true; this includes the ServiceUnavailable
        /// that ValidateOnline returns on exceptions.
        /// </summary>
        private void HandleErrorCodes(HttpStatusCode code, bool showConnectionErrors = false, bool isOverwriting = false)
        {
            var message = string.Empty;
            if (code == HttpStatusCode.NotFound)
            {
                message = StringResources.Values["PurchaseMessage.PurchaseInvalid"];
                _userSettings.CouponCode = string.Empty;
            }
            else if (code == HttpStatusCode.Conflict)
            {
                message = isOverwriting ? 
                              StringResources.Values["CouponUsageExceeded"] : 
                              StringResources.Values["PurchaseMessage.CouponAlreadyUsed"];
                _userSettings.CouponCode = string.Empty;
            }
            else if (code == HttpStatusCode.Forbidden)
            {
                message = StringResources.Values["PurchaseMessage.PurchaseNotFinished"];
                _userSettings.CouponCode = string.Empty;
            }
            else if (code == HttpStatusCode.BadRequest)
            {
                if (showConnectionErrors)
                {
                    message = StringResources.Values["PurchaseMessage.DefaultError"];
                }
            }
            else
            {

                if (showConnectionErrors)
                {
                    message = StringResources.Values["PurchaseMessage.AppStoreUnavailable"];
                }
            }

            // An empty message means there is nothing to report; otherwise the same text goes to
            // both a toast and a dialog.
            if (!string.IsNullOrWhiteSpace(message))
            {
                _toastDisplayer.Value.ShowToast(string.Empty, message);
                _toastDisplayer.Value.ShowDialog(message, true);
            }
        }

        /// <summary>
        /// Any exception from the POST, such as no network, is mapped to ServiceUnavailable, so
        /// callers always get a status code rather than an exception from the request.
        /// </summary>
        private async Task<HttpStatusCode> ValidateOnline(string couponCode, string url)
        {
            // The id must exist before CreateCoupon puts it into the body.
            EnsureAppInstanceIdSet();
            var coupon = CreateCoupon(couponCode, _userSettings.AppInstanceId);
            var serializedCoupon = SerializeToJson(coupon);
            HttpContent content = new StringContent(serializedCoupon, Encoding.UTF8, "application/json");

            HttpResponseMessage response = null;
            try
            {
                HttpClient httpClient = new HttpClient();

                response = await httpClient.PostAsync(url, content);

            }
            catch (Exception ex)
            {
                System.Console.WriteLine(ex);
                return HttpStatusCode.ServiceUnavailable;
            }


            // Every 2xx status is collapsed to OK, so callers compare against OK alone; for
            // example, 204 becomes OK. The code is stored only on this path.
            if (response.IsSuccessStatusCode)
            {
                _userSettings.CouponCode = couponCode;
                return HttpStatusCode.OK;
            }
            else
            {
                return response.StatusCode;
            }
        }

        /// <summary>
        /// The GUID is generated once and persisted, so later requests from this install send the
        /// same id.
        /// </summary>
        private void EnsureAppInstanceIdSet()
        {
            if (string.IsNullOrWhiteSpace(_userSettings.AppInstanceId))
            {
                _userSettings.AppInstanceId = Guid.NewGuid().ToString();
            }
        }

        /// <summary>
        /// Splits at the first 'x': "12xAB3" gives PartnerId 12 and Key "AB3". If there is no 'x',
        /// IndexOf returns -1 and Substring throws. A prefix that is empty, not numeric or above
        /// 32767 also makes Convert.ToInt16 throw. The catch then returns a Coupon with null Key,
        /// PartnerId 0 and null AppinstanceId.
        /// </summary>
        private Coupon CreateCoupon(string couponCode, string appInstanceId)
        {
            try
            {
                var indexOfDividingCharacter = couponCode.IndexOf('x');

                var partnerId = Convert.ToInt16(couponCode.Substring(0, indexOfDividingCharacter));
                var keyWithoutPartnerId = couponCode.Substring(indexOfDividingCharacter + 1);

                return new Coupon
                {
                    Key = keyWithoutPartnerId,
                    PartnerId = partnerId,
                    AppinstanceId = appInstanceId
                };
            }
            catch (Exception)
            {
                return new Coupon();
            }

        }



        /// <summary>
        /// Uses a default JsonSerializer, so property names go out as declared and null values are
        /// written.
        /// </summary>
        private static string SerializeToJson<T>(T input)
        {
            string serializedString;

            using (var writer = new System.IO.StringWriter())
            {
                using (var jsonWriter = new JsonTextWriter(writer))
                {
                    var serializer = JsonSerializer.Create();
                    serializer.Serialize(jsonWriter, input);
                    serializedString = writer.ToString();
                }
            }

            return serializedString;
        }

        /// <summary>
        /// Returns null when the JSON yields null or an object that is not a T, because of the as
        /// cast.
        /// </summary>
        private static T DeserializeFromJson<T>(string input) where T : class
        {
            T deserializedObject = default(T);

            using (var reader = new System.IO.StringReader(input))
            {
                using (var jsonReader = new JsonTextReader(reader))
                {
                    var serializer = new JsonSerializer();
                    var o = serializer.Deserialize(jsonReader, typeof(T));
                    deserializedObject = o as T;
                }
            }

            return deserializedObject;
        }

        #endregion
    }
}
