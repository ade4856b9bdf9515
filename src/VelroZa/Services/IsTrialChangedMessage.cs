/*
 * Messenger message sent by a purchase service; the constructor rejects a null sender, and
 * PurchaseService hands that sender back typed.
 */
using System;
using VelroZa.Core.Services;
using MvvmCross.Plugin.Messenger;

namespace VelroZa.Services
{
    internal class IsTrialChangedMessage : MvxMessage
    {
        public IsTrialChangedMessage(IPurchaseService sender)
            : base(sender)
        {
            if (sender == null)
                throw new ArgumentNullException(nameof(sender));
        }

        public IPurchaseService PurchaseService => Sender as IPurchaseService;
    }
}
