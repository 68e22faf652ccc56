/*
 * Wraps Mono.Options parsing so that callers catch an OptionException from this namespace,
 * carrying the same message with the original exception kept as inner exception.
 */
namespace NDesk.Options
{
	using System;
	using System.Collections.Generic;
	using System.Security.Permissions;

	public delegate void OptionAction<TKey, TValue>(TKey key, TValue value);

	public enum OptionValueType
	{
		None,
		Optional,
		Required,
	}

	/// <summary>
	/// Mono.Options' parser under this name; its errors come out as NDesk's OptionException.
	/// </summary>
	public class OptionSet : Mono.Options.OptionSet
	{
		/// <summary>
		/// Declared with 'new', so it hides the base method rather than overriding it: only calls
		/// made through this type are wrapped.
		/// </summary>
		public new List<string> Parse (IEnumerable<string> arguments)
		{
			try
			{
				return base.Parse (arguments);
			}
			catch (Mono.Options.OptionException e)
			{
				throw new OptionException (e.Message, e);
			}
		}
	}

	public class OptionException : Exception
	{
		public OptionException (string message, Exception innerException) : base (message, innerException)
		{
		}
	}
}
