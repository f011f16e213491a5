using System;
using AddinRibbon.Utils;

namespace AddinRibbon
{
	/// <summary>
	/// An exception whose message is written to the log when it is raised, for ids and states the
	/// code does not know (a ribbon callback with an unknown control id).
	/// </summary>
	public class ExceptionLog : Exception
	{
		public ExceptionLog(string Message) : base(Message)
		{
			QuickLogger.LogError(Message);
		}
	}
}
