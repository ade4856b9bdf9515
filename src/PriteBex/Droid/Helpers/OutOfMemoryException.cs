/*
 * A Java Throwable with a message and an optional cause; GetMoreSuitedThrowable returns it for
 * names ending in OutOfMemoryException.
 */
using System;

namespace PriteBex.Droid.Helpers
{
    public class OutOfMemoryException : Java.Lang.Throwable
    {
        public OutOfMemoryException(string message) : base(message)
        {
        }

        public OutOfMemoryException(string message, Java.Lang.Throwable cause) : base(message, cause)
        {
        }
    }
}
