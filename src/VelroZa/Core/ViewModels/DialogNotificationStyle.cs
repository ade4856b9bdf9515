/*
 * Visual style of a dialog notification: neutral or warning.
 */
namespace VelroZa.Core.ViewModels
{
    public enum DialogNotificationStyle
    {
        Neutral = 0,
        Warning = 1
    }
}
