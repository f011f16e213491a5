using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Threading;

using App.PrintService;
using Resources;

namespace Alvavex.Wrappers.BrewerApi
{
	public class ArrayBase
	{
		#region Constructor
		public ArrayBase() { }
		#endregion

		#region Methods
		internal virtual void SetField(string propertyName, string propertyValue)
		{
			// Derived types used with getPropertyAsArray must override this; the base accepts no
			// fields.
			throw new AccessViolationException();
		}

		internal virtual string GetField(string propertyName)
		{
			throw new AccessViolationException();
		}
		#endregion
	}

	public class AlvavexPdfbrewerApiJob : IDisposable
	{
		#region Class variables
		private IntPtr hApiJob = IntPtr.Zero;
		private PdfBrewerNative brewerWrapper;
		private bool bDisposed;

		// count active prints for wait
		private static int activePrints = 0;
		private static readonly object activePrintsLock = new object();
		#endregion

		#region Constructor, Destructor, Dispose
		/// <summary>
		/// constructor - create job (but for now not execute it)
		/// </summary>
		/// <param name="Type"></param>
		public AlvavexPdfbrewerApiJob(int Type = 0)
		{
			this.brewerWrapper = new PdfBrewerNative();
			this.hApiJob = this.brewerWrapper.CreateJob(Type);
			// Code 100 is used by this wrapper for its own failures, not a status returned by the
			// library.
			if (this.hApiJob == IntPtr.Zero) throw new BrewerException(StringTable.GetText176(), 100);
		}

		/// <summary>
		/// destructor - destruct library
		/// </summary>
		~AlvavexPdfbrewerApiJob()
		{
			this.Dispose(false);
		}

		/// <summary>
		/// block initialization of bDisposing and release of library
		/// </summary>
		public void Dispose()
		{
			this.Dispose(true);
		}

		public void Dispose(bool explicitCall)
		{
			// dispose already initiated
			if (this.bDisposed) return;
			// The native job is freed only on an explicit call; from the finalizer the handle is
			// just dropped.
			if (explicitCall && !this.brewerWrapper.FreeJob(this.hApiJob))
			{
				// If freeing fails the object is not marked disposed, so a later Dispose tries
				// again.
				throw new BrewerException(StringTable.GetText177(), 100);
			}
			this.hApiJob = IntPtr.Zero;
			this.bDisposed = true;
			GC.SuppressFinalize(this);
		}
		#endregion

		#region Properties.
		/// <summary>
		///  access to error text from library
		/// </summary>
		private string PropertyNotFound
		{
			get
			{
				string result = StringTable.GetText0();
				// The status of GetErrorText is ignored; if it fails the text from StringTable is
				// returned.
				_ = brewerWrapper.GetErrorText(hApiJob, out result);
				return result;
			}
		}

		// set new for job property
		public void setProperty(string key, string value)
		{
			if (!this.brewerWrapper.SetProperty(this.hApiJob, key, value))
			{
				throw new BrewerException(PropertyNotFound, this.brewerWrapper.GetLastResult());
			}
		}
		/// <summary>
		/// gets brewer printer name
		/// </summary>
		public static string BrewerPrinterName
		{
			get
			{
				string result = StringTable.GetText0();
				// Each read loads its own wrapper, since this property is static and has no job.
				PdfBrewerNative brewerWrapper = new PdfBrewerNative();
				_ = brewerWrapper.GetPrinterName(out result);
				return result;
			}
		}

		#endregion

		#region Job properties
		/// <summary>
		/// Sets property enum
		/// </summary>
		/// <param name="prop"></param>
		/// <param name="value"></param>
		public void setProperty(AlvavexProperty prop, string value)
		{
			// convert enum to string
			setProperty(prop.GetDescription(), value);
		}

		public void setSubProperty(AlvavexProperty prop, AlvavexProperty sub, string value)
		{
			// convert enum to string
			setProperty(prop.GetDescription() + StringTable.GetText178() + sub.GetDescription(), value);
		}

		/// <summary>
		/// returns string value by string property key
		/// </summary>
		/// <param name="key">property name as string </param>
		/// <returns></returns>
		public string getProperty(string key)
		{
			string result = StringTable.GetText0();
			uint iResult = brewerWrapper.GetProperty(hApiJob, key, out result);
			// Any non-zero status, including a failed retry, becomes an exception carrying that
			// status.
			if (iResult > 0) throw new BrewerException(PropertyNotFound, iResult);

			return result;
		}

		/// <summary>
		/// returns string value by brewer property
		/// </summary>
		/// <param name="prop">property name as enum</param>
		/// <returns></returns>
		public string getProperty(AlvavexProperty prop)
		{
			return getProperty(prop.GetDescription());
		}

		/// <summary>
		/// returns long value by brewer property (int,...)
		/// </summary>
		/// <param name="prop">property name as enum</param>
		/// <param name="defaultValue">value optionally returned in case parse was not successful</param>
		/// <returns></returns>
		public long getPropertyAsLong(AlvavexProperty prop, long defaultValue = 0)
		{
			long LongValue = -1;
			string EnumValue = getProperty(prop.GetDescription());
			// A value that does not parse as a number gives defaultValue, not an exception.
			if (long.TryParse(EnumValue, out LongValue)) return LongValue;
			return defaultValue;
		}


		/// <summary>
		/// returns bool value by brewer property (int? != 0)
		/// </summary>
		/// <param name="prop">property name as enum</param>
		/// <param name="defaultValue">value optionally returned in case parse was not successful</param>
		/// <returns></returns>
		public bool getPropertyAsBool(AlvavexProperty prop, bool defaultValue = false)
		{
			long LongValue = -1;
			string EnumValue = getProperty(prop.GetDescription());
			if (long.TryParse(EnumValue, out LongValue)) return LongValue != 0;
			return defaultValue;
		}

		/// <summary>
		/// returns enum value for brewer property
		/// </summary>
		/// <typeparam name="TEnum">type of enum (class)</typeparam>
		/// <param name="prop">property name as enum</param>
		/// <param name="defaultValue">value optionally returned in case parse was not successful</param>
		/// <returns></returns>
		public TEnum getPropertyAsEnum<TEnum>(AlvavexProperty prop, TEnum defaultValue = default) where TEnum : struct
		{
			string Value = getProperty(prop.GetDescription());
			TEnum val2;
			// Parsing ignores case and also accepts numeric text.
			if (Enum.TryParse(Value, true, out val2)) return val2;

			return defaultValue;
		}


		/// <summary>
		/// returns enum value for brewer property
		/// </summary>
		/// <typeparam name="TEnum">type of enum (class)</typeparam>
		/// <param name="prop">property name as string</param>
		/// <param name="defaultValue">value optionally returned in case parse was not successful</param>
		/// <returns></returns>
		public TEnum getPropertyAsEnum<TEnum>(string prop, TEnum defaultValue = default) where TEnum : struct
		{
			string Value = getProperty(prop);
			TEnum val2;
			if (Enum.TryParse(Value, true, out val2)) return val2;

			return defaultValue;
		}

		/// <summary>
		/// returns array of types for brewer property
		/// </summary>
		/// <param name="prop">property name as enum</param>
		/// <returns></returns>
		public List<T> getPropertyAsArray<T>(AlvavexProperty prop, params string[] keys) where T : ArrayBase, new()
		{
			List<T> Array = new List<T>();
			string enumKey = prop.GetDescription();
			// The count is read from a separate key and must be numeric, or Convert throws.
			int count = Convert.ToInt32(getProperty(enumKey + StringTable.GetText179()));
			for (int i = 0; i < count; i++)
			{
				T item = new T();
				for (int k = 0; k < keys.Length; k++)
				{
					// Each element's key is built from the array key, the index i and the field
					// name.
					string value = getProperty(enumKey + StringTable.GetText180() + i.ToString() + StringTable.GetText181() + keys[k]);
					item.SetField(keys[k], value);
				}
				Array.Add(item);
			}
			return Array;
		}
		#endregion

		#region Set and Get job
		// returns job from Dispose state (or exception)
		private IntPtr getJob()
		{
			if (bDisposed) throw new BrewerException(StringTable.GetText182(), 100);
			return this.hApiJob;
		}
		#endregion

		#region execute, start, wait
		/// <summary>
		/// execute job
		/// </summary>
		/// <returns></returns>
		public bool execute()
		{
			// execute
			return start();
		}
		/// <summary>
		/// start printing
		/// </summary>
		/// <returns></returns>
		public bool start()
		{
			// execute
			return brewerWrapper.StartJob(this.hApiJob);
		}

		/// <summary>
		/// wait for end of print
		/// </summary>
		/// <param name="timeout"></param>
		/// <returns></returns>
		public bool waitFor(uint timeout = 0)
		{
			// wait for end of print (or timeout)
			return brewerWrapper.WaitJob(hApiJob, timeout);
		}

		public bool waitForStart(uint timeout = 0)
		{
			// wait for start of print (or timeout)
			return brewerWrapper.WaitStartJob(hApiJob, timeout);
		}

		/// <summary>
		/// Blocking call while printing
		/// </summary>
		/// <returns></returns>
		public bool print()
		{
			bool retVal;
			// The counter goes up before the blocking call so WaitForAllPrints sees the print as
			// running.
			lock (activePrintsLock) { ++activePrints; }
			// If PrintJob throws, the counter is never decremented and WaitForAllPrints keeps
			// waiting.
			retVal = brewerWrapper.PrintJob(hApiJob);
			lock (activePrintsLock)
			{
				--activePrints;
				// Waiters are woken only when the last running print finishes.
				if (activePrints == 0) Monitor.PulseAll(activePrintsLock);
			}
			return retVal;
		}

		/// <summary>
		/// Waits until all print method calls are done
		/// </summary>
		/// <returns></returns>
		public static void WaitForAllPrints()
		{
			lock (activePrintsLock)
			{
				// The loop checks the count again after each wake, since a new print may have
				// started.
				while (activePrints > 0)
				{
					// Monitor.Wait() atomically releases the lock and reaquires it after the wait
					Monitor.Wait(activePrintsLock);
				}
			}
		}
		#endregion

		/// <summary>
		/// get last error from library
		/// </summary>
		public int getError()
		{
			return brewerWrapper.GetError(hApiJob);
		}

		/// <summary>
		/// returns/set paper attributes
		/// </summary>
		public byte PaperSize
		{
			get
			{
				byte paperSize = 0;
				// A separate wrapper is loaded here, while the job handle came from the instance
				// wrapper.
				PdfBrewerNative brewerWrapper = new PdfBrewerNative();
				brewerWrapper.GetPaperSize(hApiJob, ref paperSize);
				return paperSize;
			}
			set
			{
				byte paperSize = value;
				PdfBrewerNative brewerWrapper = new PdfBrewerNative();
				brewerWrapper.SetPaperSize(hApiJob, paperSize);
			}
		}
	}
}
