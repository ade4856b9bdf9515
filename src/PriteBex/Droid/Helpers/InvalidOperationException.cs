/*
 * A Java Throwable with a message and an optional cause; GetMoreSuitedThrowable returns it for
 * names ending in InvalidOperationException.
 */
using System;

namespace PriteBex.Droid.Helpers
{
    public class InvalidOperationException : Java.Lang.Throwable
    {
        public InvalidOperationException(string message) : base(message)
        {
        }

        public InvalidOperationException(string message, Java.Lang.Throwable cause) : base(message, cause)
        {
        }
    }
}
