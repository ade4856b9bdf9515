/*
 * A Java Throwable with a message and an optional cause; GetMoreSuitedThrowable returns it for
 * names ending in NullReferenceException.
 */
using System;

namespace PriteBex.Droid.Helpers
{
    public class NullReferenceException : Java.Lang.Throwable
    {
        public NullReferenceException(string message) : base(message)
        {
        }

        public NullReferenceException(string message, Java.Lang.Throwable cause) : base(message, cause)
        {
        }
    }
}
