/*
 * Logs exceptions, handles unhandled ones tagged with the catching method's name, and reports
 * exceptions asynchronously.
 */
using System;
using System.Threading.Tasks;

namespace VelroZa.Diagnostics
{
    public interface IExceptionHandler
    {
        void LogException(Exception ex);
        Task HandleUnhandeldException(string catchingMethod, Exception exception);
        Task ReportExceptionsAsync();
    }
}
