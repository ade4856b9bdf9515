/*
 * Licensing and purchase: reports trial status, checks the license or purchase state silently or
 * otherwise, starts a purchase and shows the purchased message.
 */
using System.Threading.Tasks;

namespace VelroZa.Services
{
    internal interface IPurchaseService
    {
        bool IsTrial { get; }

        Task Init();
        Task CheckLicenseAsync();
        void CheckDebugLicense();
        Task StartPurchase();
        Task StartCheckIfPurchased();
        Task StartSilentCheckIfPurchasedOrNot();
        Task EnsureCheckedIfPurchasedWhenInTrial();
        void ShowPurchasedMessage();
    }
}
