using System;

namespace App.PrintService
{
	// exception carrying the error code of the brewer library
	internal class BrewerException : Exception
	{
		private uint errorCode;

		public BrewerException(string message, uint errorCode) : base(message)
		{
			this.errorCode = errorCode;
		}

		public uint GetErrorCode()
		{
			return errorCode;
		}
	}
}
