/*
 * Coupon handling: a code comes from a start URL, from a URL after a delay in seconds, or by
 * direct entry, and a stored code can be validated or overwritten.
 */
using System.Threading.Tasks;

namespace VelroZa.Core.Services
{
    public interface ICouponService
    {
        void RegisterStartUrl(string url);
        void CheckRegisteredStartUrlForCoupon();
        Task<bool> RegisterCouponCode(string couponCode);
        void RegisterCouponCodeByUrlAsync(string url, int secondsDelay);
        Task<bool> ValidateStoredCode();
        Task<bool> OverwriteCouponCode(string couponCode);
        bool HasStoredCouponCode();
    }
}
