/*
 * Analytics and crash-reporting contract covering screens, dialogs, platform dialogs, button taps,
 * ratings, shares, purchases and free-form events, each logged by name. LogCrash matches an
 * event-handler signature, LogError takes an optional message, and the LogEvent overloads carry no
 * parameter, one name-value pair or a dictionary of them.
 */
using System;
using System.Collections.Generic;
using VelroZa.Core.ViewModels;

namespace VelroZa.Core.Diagnostics
{
    public interface IFirebaseAnalyticsService
    {
        void Init();
        void LogCrash(object sender, EventArgs exceptionArgs);
        void LogError(Exception exception, string message = null);
        void LogScreenView(string screenName, string className);
        void LogDialogView(DialogViewModelBase viewModel, string screenName);
        void LogPlatformDialogView(string screenName);
        void LogButtonEvent(string buttonName, string actionName);
        void LogRatingEvent(string actionName);
        void LogShareEvent(string actionName);
        void LogPurchaseEvent(string actionName);
        void LogEvent(string eventId);
        void LogEvent(string eventId, string paramName, string paramValue);
        void LogEvent(string eventId, IDictionary<string, string> parameters);
        void SetUserId(string userId);
    }
}
