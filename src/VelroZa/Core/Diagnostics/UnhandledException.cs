/*
 * An exception whose message names the method that caught the inner exception it wraps.
 */
using System;

namespace VelroZa.Core.Diagnostics
{
	public class UnhandledException : Exception
	{
		public UnhandledException(string catchingMethod, Exception innerException)
			: base("UnhandledException catched by '" + catchingMethod + "'", innerException) { }
	}
}
