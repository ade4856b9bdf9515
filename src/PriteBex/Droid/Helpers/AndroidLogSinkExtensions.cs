using System;
using Serilog;
using Serilog.Configuration;
using Serilog.Events;
using Serilog.Formatting.Display;

namespace PriteBex.Droid.Helpers
{
    /// <summary>
    /// Lets the logger configuration write to the system log through AndroidLogSink, rendering
    /// each event with the given output template.
    /// </summary>
    public static class AndroidLogSinkExtensions
    {
        public static LoggerConfiguration AndroidLog(this LoggerSinkConfiguration sinkConfiguration, LogEventLevel restrictedToMinimumLevel, string outputTemplate, IFormatProvider formatProvider)
        {
            var formatter = new MessageTemplateTextFormatter(outputTemplate, formatProvider);
            return sinkConfiguration.Sink(new AndroidLogSink(formatter), restrictedToMinimumLevel);
        }
    }
}
