// Stands in for Mono.Android's Java.Lang.Throwable (a System.Exception, as in Xamarin), Exception,
// RuntimeException and StackTraceElement: a Java exception with a cause and a Java stack trace,
// filled from the managed stack where it is made.
using System.Diagnostics;
using System.Linq;

namespace Java.Lang
{
    public class Throwable : System.Exception
    {
        StackTraceElement[] stackTrace;

        public Throwable(string message)
            : base(message)
        {
            stackTrace = CurrentStackTrace();
        }

        public Throwable(string message, Throwable cause)
            : base(message, cause)
        {
            stackTrace = CurrentStackTrace();
        }

        internal Throwable(string message, System.Exception inner)
            : base(message, inner)
        {
            stackTrace = CurrentStackTrace();
        }

        public Throwable Cause => InnerException as Throwable;

        public StackTraceElement[] GetStackTrace()
        {
            return (StackTraceElement[])stackTrace.Clone();
        }

        public void SetStackTrace(StackTraceElement[] trace)
        {
            stackTrace = (StackTraceElement[])trace.Clone();
        }

        /// <summary>
        /// The exception itself if it is a Throwable; else a Throwable whose message is the
        /// exception's full text (type, message, managed stack), as Xamarin's proxy throwable has.
        /// </summary>
        public static Throwable FromException(System.Exception e)
        {
            return e as Throwable ?? new Throwable(e.ToString(), e);
        }

        static StackTraceElement[] CurrentStackTrace()
        {
            // The frames from where the throwable is made, without those of its own making.
            return new StackTrace(1, true).GetFrames()
                .Where(frame => frame.GetMethod() != null)
                .SkipWhile(frame => typeof(Throwable).IsAssignableFrom(frame.GetMethod().DeclaringType))
                .Select(frame => new StackTraceElement(frame.GetMethod().DeclaringType?.FullName ?? "", frame.GetMethod().Name,
                    frame.GetFileName(), frame.GetFileLineNumber()))
                .ToArray();
        }
    }

    public class Exception : Throwable
    {
        public Exception(string message)
            : base(message)
        {
        }

        internal Exception(string message, System.Exception inner)
            : base(message, inner)
        {
        }
    }

    public class RuntimeException : Exception
    {
        public RuntimeException(string message)
            : base(message)
        {
        }

        internal RuntimeException(string message, System.Exception inner)
            : base(message, inner)
        {
        }
    }

    public sealed class StackTraceElement
    {
        public StackTraceElement(string declaringClass, string methodName, string fileName, int lineNumber)
        {
            ClassName = declaringClass;
            MethodName = methodName;
            FileName = fileName;
            LineNumber = lineNumber;
        }

        public string ClassName { get; }

        public string MethodName { get; }

        public string FileName { get; }

        public int LineNumber { get; }

        public override string ToString()
        {
            string place = FileName == null ? "Unknown Source" : LineNumber > 0 ? $"{FileName}:{LineNumber}" : FileName;
            return $"{ClassName}.{MethodName}({place})";
        }
    }
}
