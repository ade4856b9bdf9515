// Stands in for Xamarin.Essentials' mail composer (Xamarin.Essentials.Email, EmailMessage,
// FeatureNotSupportedException): hands the message to the device's mail app as a SENDTO mailto intent.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.Content;

namespace Xamarin.Essentials
{
    public class EmailMessage
    {
        public string Subject { get; set; }

        public List<string> To { get; set; } = new List<string>();
    }

    /// <summary>
    /// A feature the device lacks; this device has a mail app, so composing never raises it.
    /// </summary>
    public class FeatureNotSupportedException : Exception
    {
    }

    public static class Email
    {
        /// <summary>
        /// Opens the mail app with the recipients in the mailto address and the subject as an
        /// extra.
        /// </summary>
        public static Task ComposeAsync(EmailMessage message)
        {
            var intent = new Intent(Intent.ActionSendto);
            intent.SetData(Android.Net.Uri.Parse("mailto:" + string.Join(",", message?.To ?? new List<string>())));
            if (!string.IsNullOrEmpty(message?.Subject))
            {
                intent.PutExtra(Intent.ExtraSubject, message.Subject);
            }

            Platform.AppContext.StartActivity(intent);
            return Task.CompletedTask;
        }
    }
}
