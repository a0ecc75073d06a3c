/*
 * Exception that only passes its message on to ApplicationException.
 */
using System;

namespace Happy_BuYu.Game
{
	public class ScriptReadException : ApplicationException
	{
		public ScriptReadException(string message) : base(message)
		{
		}
	}
}
