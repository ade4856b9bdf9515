/*
 * An MvvmCross messenger message carrying nothing but its sender object.
 */
using MvvmCross.Plugin.Messenger;

namespace VelroZa.Services
{
    internal class HasMicTrialLockChangedMessage : MvxMessage
    {
        public HasMicTrialLockChangedMessage(object sender)
            : base(sender)
        { }
    }
}
