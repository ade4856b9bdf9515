/*
 * Serves as the in-app billing plugin's purchase verifier; VerifyPurchase ignores all of its
 * arguments and returns an already completed task whose result is false.
 */
using System.Threading.Tasks;
using Plugin.InAppBilling;

namespace PriteBex.Droid.Services
{
    public class VerifyPurchaseService : IInAppBillingVerifyPurchase
    {
        private const string SignatureKey1 = "LHHCHk@OCfjpijhF8v1C@PDG@@NB@P9@LHHCBfJB@PD@hG7p{xkuxbMt6QCCM`k3TP5N{lDpeGSCy6tWVd@1[vG6FPi{dJ.kmed2CLurDM7g0YVFC0pkb{bFp`@3QqXhbM";
        private const string SignatureKey2 = "41pFzkr5u;@X[S;uNxM-DkD{qTdqM7PdfCFO7o1W4D4S`zs2WgKiDPviD)WQnKm{tmxwZqlwMo;ZNil0oTNJT7Lj10ciN4Lxp5VZ;3t7N6v`XNI0G6hZ)[6dGg)GhNM;Dj";
        private const string SignatureKey3 = "wZVFQzF5:1VbRU1DidyOptZ0P:6FlmTIS2(0{eVp1RZzmfV5sQsAerO22HW[gedOFS,GBhUyZYF`j0s7RmU{T;B4WuJvUv:qd[vN:PiaT@@ZVIduZnvmzVIi{Jr5NtJGBRBA";

        /// <summary>
        /// The task is already completed, so awaiting it continues at once without an asynchronous
        /// wait.
        /// </summary>
        public Task<bool> VerifyPurchase(string signedData, string signature, string productId = null, string transactionId = null)
        {
            return Task.FromResult(false);
        }
    }
}
