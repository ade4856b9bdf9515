/*
 * Serilog sink that writes each event to the Android log under the fixed tag "PriteBex". The text
 * from the supplied formatter is followed by the event's SourceContext in parentheses, and the
 * Serilog level picks the Android log method.
 */
using System;
using System.IO;
using System.Linq;
using Android.Util;
using Serilog.Core;
using Serilog.Events;
using Serilog.Formatting;

namespace PriteBex.Droid.Helpers
{
    public class AndroidLogSink : ILogEventSink
    {
        private readonly ITextFormatter _textFormatter;

        /// <summary>
        /// The formatter is required; null throws at construction rather than on the first Emit.
        /// </summary>
        public AndroidLogSink(ITextFormatter textFormatter)
        {
            if (textFormatter == null)
            {
                throw new ArgumentNullException(nameof(textFormatter));
            }
            _textFormatter = textFormatter;
        }

        public void Emit(LogEvent logEvent)
        {
            if (logEvent == null)
            {
                throw new ArgumentNullException(nameof(logEvent));
            }

            // The formatter writes into a StringWriter, and its text is concatenated into each log
            // line.
            var renderSpace = new StringWriter();
            _textFormatter.Format(logEvent, renderSpace);

            const string tag = "PriteBex";

            // The "l" format renders a string property without quotes. Events without
            // SourceContext get an empty context, which yields "()" at the end of the line.
            var context = logEvent.Properties.Where(x => x.Key == "SourceContext")
                .Select(x => x.Value.ToString("l", null)).FirstOrDefault() ?? "";
            switch (logEvent.Level)
            {
                case LogEventLevel.Debug:
                    Android.Util.Log.Debug(tag, renderSpace + "(" + context + ")");
                    break;
                case LogEventLevel.Information:
                    Android.Util.Log.Info(tag, renderSpace + "(" + context + ")");
                    break;
                case LogEventLevel.Verbose:
                    Android.Util.Log.Verbose(tag, renderSpace + "(" + context + ")");
                    break;
                case LogEventLevel.Warning:
                    Android.Util.Log.Warn(tag, renderSpace + "(" + context + ")");
                    break;
                case LogEventLevel.Error:
                    Android.Util.Log.Error(tag, renderSpace + "(" + context + ")");
                    break;
                case LogEventLevel.Fatal:
                    // Fatal goes to Log.Wtf.
                    Android.Util.Log.Wtf(tag, renderSpace + "(" + context + ")");
                    break;
                default:
                    // Any level value outside the six known ones is logged at Assert priority.
                    Android.Util.Log.WriteLine(LogPriority.Assert, tag, renderSpace + "(" + context + ")");
                    break;
            }
        }
    }
}
