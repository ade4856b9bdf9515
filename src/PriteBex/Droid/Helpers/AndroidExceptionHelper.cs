/*
 * Rebuilds a Java Throwable whose message embeds a managed exception as text. The message's first
 * line, "Type: message", picks the Throwable subclass through GetMoreSuitedThrowable. The lines
 * after it are scanned for managed frames, and each frame becomes a StackTraceElement. These
 * elements are placed ahead of the original Java stack trace on the new Throwable.
 * TryParseFromSystemExceptionCaused wraps the parse so that any failure hands back the input
 * unchanged.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Java.Lang;

namespace PriteBex.Droid.Helpers
{
    public static class AndroidExceptionHelper
    {
        /// <summary>
        /// Matches frames such as "at Ns.Class.Run () [0x0001a] in &lt;mvid&gt;:0" or the native
        /// form "&lt;0x... + 0xOFF&gt; N in &lt;mvid#aotid&gt;:0", capturing the method text, the
        /// IL or native offset in hex, and the MVID.
        /// </summary>
        private static readonly Regex ManagedStackTraceFromJavaDumpRegex = new Regex(
    @"\w*at (?<Method>.+) *(\[0x(?<IL>.+)\]|<0x.+ \+ 0x(?<NativeOffset>.+)>( (?<MethodIndex>\d+)|)) in <(?<MVID>[^>#]+)(#(?<AOTID>[^>]+)|)>:0");
        /// <summary>
        /// Because the namespace group is greedy, it takes everything up to the second-to-last dot
        /// before " (": "Foo.Bar.Baz.Run (" gives namespace "Foo.Bar" and class "Baz".
        /// </summary>
        private static readonly Regex SingleMethodSplitNamespaceClass = new Regex(
                        @"(?<namespace>.*)\.(?<class>.*)\.(?<method>.*(.*)) \(");

        /// <summary>
        /// Replaces each dotted name with its last segment, so "Foo.Bar.Baz.Run (System.String)"
        /// becomes "Run (String)".
        /// </summary>
        private static readonly string ReduceMethodNamespaces = @"[.\w]+\.(\w+)";

        /// <summary>
        /// Any exception thrown during parsing is swallowed, and the caller gets the original
        /// Throwable back.
        /// </summary>
        public static Throwable TryParseFromSystemExceptionCaused(Throwable input, string prefixTitle = null)
        {
            Throwable output = null;
            try
            {
                output = ParseFromSystemExceptionCaused(input, prefixTitle);
            }
            catch
            {
                return input;
            }
            return output;
        }

        public static Throwable ParseFromSystemExceptionCaused(Throwable original, string prefixTitle = null)
        {
            var originalMessage = original.Message;
            // A null or empty message has nothing to parse, so the original is returned as is.
            if (string.IsNullOrEmpty(originalMessage))
            {
                return original;
            }

            // NOTE: split once
            int firstLineEnd = originalMessage.IndexOf(global::System.Environment.NewLine);

            var message = string.Empty;
            // A first line is split off only when a line break exists. Otherwise the heading stays
            // empty and the whole text is searched for frames.
            if (firstLineEnd >= 0)
            {
                message = originalMessage.Substring(0, firstLineEnd);
                // Strips any newline characters still trailing the first line.
                message = message.TrimEnd(global::System.Environment.NewLine.ToCharArray());

                var secondLineStart = firstLineEnd + global::System.Environment.NewLine.Length;
                originalMessage = originalMessage.Substring(secondLineStart, originalMessage.Length - secondLineStart);
            }

            // NOTE: split twice
            var typeEnd = message.IndexOf(':');
            var managedExceptionName = string.Empty;
            // Splits at the first colon. "System.NullReferenceException: Object reference" gives
            // the name "System.NullReferenceException" and the message " Object reference", with
            // its leading space kept.
            if (typeEnd >= 0)
            {
                managedExceptionName = message.Substring(0, typeEnd);
                message = message.Substring(typeEnd + 1, message.Length - (typeEnd + 1));
                managedExceptionName = managedExceptionName.Trim();
            }

            if (!string.IsNullOrWhiteSpace(prefixTitle))
            {
                // The prefix becomes its own line above the message, followed by a space before
                // the line break.
                message = prefixTitle + " " + global::System.Environment.NewLine + message;
            }

            // parse the type
            var newOutput = GetMoreSuitedThrowable(managedExceptionName, message, original.Cause);

            // generate managed stacktrace from the Java hint
            var stackTraceElements = new List<StackTraceElement>();
            var matches = ManagedStackTraceFromJavaDumpRegex.Matches(originalMessage);
            foreach (Match m in matches)
            {
                var methodName = m.Groups["Method"].Value.Trim();

                var singleMethod = SingleMethodSplitNamespaceClass.Match(methodName);
                var methodNameSpace = string.Empty;
                var methodClass = string.Empty;

                // If the split fails, namespace and class stay empty, and the element's class
                // becomes "" or ".".
                if (singleMethod.Success)
                {
                    methodNameSpace = singleMethod.Groups["namespace"].Value;
                    methodClass = singleMethod.Groups["class"].Value;
                }

                var hasIlOffset = !string.IsNullOrEmpty(m.Groups["IL"].Value);
                // The IL offset is used when present; otherwise the native offset is used.
                var methodOffsetMatch = hasIlOffset ? "IL" : "NativeOffset";

                int methodOffset;
                // Offsets are parsed as hex; anything unparsable becomes 0.
                if (!int.TryParse(m.Groups[methodOffsetMatch].Value, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out methodOffset))
                {
                    methodOffset = 0;
                }

                var mvid = m.Groups["MVID"].Value.Trim();

                var niceMethodName = Regex.Replace(methodName, ReduceMethodNamespaces, "$1");
                if (!string.Equals(methodName, niceMethodName))
                {
                    methodName = niceMethodName;
                }

                // Formats the offset as five lowercase hex digits: 26 becomes "0001a", giving for
                // example "Run (String) [0x0001a] in <mvid>:0".
                var methodOffsetString = $"{methodOffset:X5}".ToLower();
                var stackTraceItem = string.Concat(methodName, " [0x", methodOffsetString, "] in <", mvid, ">:0");

                StackTraceElement trace = null;
                // The first managed frame gets the bare class name as its declaring class, and
                // later frames get namespace.class. Each uses "Class.cs" as the file name and 0 as
                // the line.
                if (stackTraceElements.Count == 0)
                {
                    trace = new StackTraceElement(methodClass, stackTraceItem, methodClass + ".cs", 0);
                }
                else
                {
                    trace = new StackTraceElement(methodNameSpace + "." + methodClass, stackTraceItem, methodClass + ".cs", 0);
                }
                stackTraceElements.Add(trace);
            }

            // The Java frames of the original follow the managed ones, so the managed frames come
            // first in the trace.
            stackTraceElements.AddRange(original.GetStackTrace());

            newOutput.SetStackTrace(stackTraceElements.ToArray());

            return newOutput;
        }

        /// <summary>
        /// Chooses by suffix, so any namespace prefix matches. The three known names map to this
        /// namespace's Throwable subclasses, which keep the cause when one is given. An empty name
        /// yields a plain Throwable with the message. An unknown name yields "Name: message". In
        /// both of those cases the cause is not attached.
        /// </summary>
        public static Throwable GetMoreSuitedThrowable(string managedExceptionName, string message, Throwable cause)
        {
            if (string.IsNullOrEmpty(managedExceptionName))
            {
                return new Throwable(message);
            }

            if (managedExceptionName.EndsWith(@"NullReferenceException"))
            {
                return cause == null ? new NullReferenceException(message) : new NullReferenceException(message, cause);
            }

            if (managedExceptionName.EndsWith(@"InvalidOperationException"))
            {
                return cause == null ? new InvalidOperationException(message) : new InvalidOperationException(message, cause);
            }

            if (managedExceptionName.EndsWith(@"OutOfMemoryException"))
            {
                return cause == null ? new OutOfMemoryException(message) : new OutOfMemoryException(message, cause);
            }

            return new Throwable($@"{managedExceptionName}: {message}");
        }
    }
}
