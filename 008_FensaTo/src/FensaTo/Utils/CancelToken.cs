/*
 * Wraps a CancellationTokenSource so a caller can await a fixed delay and cut it short from
 * elsewhere; Delay and Cancel share one source, which exists only after a positive timeout and
 * until Dispose.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace FensaTo.Utils
{
	public class CancelToken : IDisposable
	{
		private CancellationTokenSource CancellationToken;
		private Int32 timeout;
		private bool Disposed;

		/// <summary>
		/// A timeout of zero or less creates no source, so Cancel then does nothing.
		/// </summary>
		public CancelToken(Int32 timeout)
		{
			if (CancellationToken == null && timeout > 0)
			{
				CancellationToken = new CancellationTokenSource();

				this.timeout = timeout;
			}
		}

		~CancelToken()
		{
			Dispose();
		}

		public void Dispose()
		{
			if (!Disposed && CancellationToken != null)
			{
				CancellationToken.Dispose();
				CancellationToken = null;

				Disposed = true;

				GC.SuppressFinalize(this);
			}
		}

		public Task Delay()
		{
			if (CancellationToken == null)
			{
				return Task.Delay(0);
			}

			return Task.Delay(timeout, CancellationToken.Token);
		}

		public void Cancel()
		{
			if (CancellationToken != null)
			{
				CancellationToken.Cancel();
			}
		}
	}
}
