/*
 * Turns JSON print requests from a local HTTP listener into PDF print jobs. PrintHandler reads the
 * request body, closes the response, and builds a PrintRequest through FromRecord, which parses
 * form fields, attachments and base64 content and then splices a localized markup header into that
 * content. The content, and for batch requests each attachment, is written to a TempFile in its
 * own GUID directory, and those paths are passed to the print job before it starts. The files are
 * deleted in a finally block after all prints finish. Logger is shared static state behind one
 * lock and writes nothing until Initialize gives it a file name.
 */
using System;
using System.Linq;
using System.Collections.Generic;

namespace App.PrintService { class FormField {
	public string Name { get; private set; }
	public string Value { get; private set; }
	/// <summary>
	/// Private, so instances come only from FromRecord, which fills both properties from one
	/// record.
	/// </summary>
	FormField() { }
	public override string ToString() {
		return Name + Resources.StringTable.GetText83() + Value + Resources.StringTable.GetText84();
	}
	public string ToMarkup() {
		// Value appears twice here, both times after Name, between three table fragments.
		return Name + Resources.StringTable.GetText85() + Value + Resources.StringTable.GetText86() + Value + Resources.StringTable.GetText87();
	}
	/// <summary>
	/// A null or empty list returns the empty-list text without calling Join. Otherwise each field
	/// is projected by the selector in list order and joined, so three fields give two separators.
	/// </summary>
	public static string JoinWith(List<FormField> fields, Func<FormField, string> selector) {
		if (fields == null || fields.Count == 0)
			return Resources.StringTable.GetText0();
		return string.Join(Resources.StringTable.GetText88(), fields.Select(selector));
	}
	public static string JoinMarkup(List<FormField> fields)
	{
		return JoinWith(fields, d => d.ToMarkup());
	}
	public static string JoinValues(List<FormField> fields)
	{
		return JoinWith(fields, d => d.Value);
	}
	public static FormField FromRecord(JsonRecord record)
	{
		FormField field = new FormField();
		field.Name = (string)record.GetValue(Resources.StringTable.GetText89());
		field.Value = (string)record.GetValue(Resources.StringTable.GetText90());
		return field;
	}

	public static List<FormField> FromRecords(JsonRecordList records)
	{
		List<FormField> fields = new List<FormField>();
		// Keeps record order, and an empty record list yields an empty list rather than null.
		foreach (JsonRecord record in records)
			fields.Add(FormField.FromRecord(record));
		return fields;
	}
}}

namespace App.PrintService { static class LicenseProvider {
	public static string LicenseCompany() {
		return Decrypt(Resources.StringTable.GetText91());
	}
	public static string LicenseKey() {
		return Decrypt(Resources.StringTable.GetText92());
	}
	/// <summary>
	/// The base64 data is laid out as 32 bytes of salt, 32 bytes of IV, then the ciphertext. A
	/// 32-byte key is derived with PBKDF2 at 1000 iterations, and Rijndael runs with a 256-bit
	/// block, which is why the IV is 32 bytes rather than AES's 16. The output buffer matches the
	/// ciphertext size, since removing padding only shrinks it, and the returned count limits the
	/// UTF-8 decode.
	/// </summary>
	static string Decrypt(string encoded)
	{
		byte[] data = Convert.FromBase64String(encoded);
		byte[] salt = data.Take(32).ToArray();
		byte[] iv = data.Skip(32).Take(32).ToArray();
		byte[] cipherText = data.Skip(64).Take(data.Length - 64).ToArray();
		using (var derivation = new System.Security.Cryptography.Rfc2898DeriveBytes(Resources.StringTable.GetText93(), salt, 1000))
		{
			byte[] key = derivation.GetBytes(32);
			using (var cipher = new System.Security.Cryptography.RijndaelManaged())
			{
				cipher.BlockSize = 256;
				cipher.Mode = System.Security.Cryptography.CipherMode.CBC;
				cipher.Padding = System.Security.Cryptography.PaddingMode.PKCS7;
				using (var decryptor = cipher.CreateDecryptor(key, iv))
				using (var input = new System.IO.MemoryStream(cipherText))
				using (var crypto = new System.Security.Cryptography.CryptoStream(input, decryptor, System.Security.Cryptography.CryptoStreamMode.Read))
				{
					byte[] plain = new byte[cipherText.Length];
					int length = crypto.Read(plain, 0, plain.Length);
					return System.Text.Encoding.UTF8.GetString(plain, 0, length);
				}
			}
		}
	}
}}

namespace App.PrintService { class PrintRequest {
	/// <summary>
	/// Cache for OutputFileName, filled on first read.
	/// </summary>
	string outputFileName;
	PrintRequest() { }
	public FormField Template { get; private set; }
	public List<FormField> Fields { get; private set; }
	public List<FormField> Attributes { get; private set; }
	public List<FormField> Tags { get; private set; }
	public string FileName { get; private set; }
	public System.DateTime Timestamp { get; private set; }
	public System.Globalization.CultureInfo Culture { get; private set; }
	public string Content { get; private set; }
	public List<Attachment> Attachments { get; private set; }
	public bool IsBatch { get; private set; }
	/// <summary>
	/// Splits FileName on invalid file-name characters and rejoins the pieces with table text,
	/// which replaces each such character. Names over 32 characters are cut to 32 plus a marker,
	/// then a suffix is added. A 40-character name gives its first 32 characters, GetText94 and
	/// GetText95. The value is computed once, and a null FileName throws.
	/// </summary>
	public string OutputFileName { get { if (outputFileName == null) { string safeName = string.Join(Resources.StringTable.GetText79(), this.FileName.Split(System.IO.Path.GetInvalidFileNameChars())); outputFileName = (safeName.Length > 32 ? safeName.Substring(0, 32) + Resources.StringTable.GetText94() : safeName) + Resources.StringTable.GetText95(); }	return outputFileName; } }
	
	/// <summary>
	/// Every property InsertHeader reads (Culture, Timestamp, Template, Fields, Tags, FileName,
	/// Attachments, Content) is set before it is called last. GetCultureInfo throws on an unknown
	/// name, and DateTime.Parse uses the current thread culture, not the request's Culture.
	/// </summary>
	public static PrintRequest FromRecord(JsonRecord record)
	{
		PrintRequest request = new PrintRequest();
		request.Template = FormField.FromRecord(record.GetValue(Resources.StringTable.GetText96()).AsRecord());
		request.Fields = FormField.FromRecords(record.GetValue(Resources.StringTable.GetText97()).AsList());
		request.Attributes = FormField.FromRecords(record.GetValue(Resources.StringTable.GetText98()).AsList());
		request.Tags = FormField.FromRecords(record.GetValue(Resources.StringTable.GetText99()).AsList());
		request.FileName = record.GetValue(Resources.StringTable.GetText100()).AsString();
		request.Culture = System.Globalization.CultureInfo.GetCultureInfo(record.GetValue(Resources.StringTable.GetText101()).AsString());
		request.Timestamp = DateTime.Parse(record.GetValue(Resources.StringTable.GetText102()).AsString());
		request.Content = System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(record.GetValue(Resources.StringTable.GetText81()).AsString()));
		request.Attachments = Attachment.FromRecords(record.GetValue(Resources.StringTable.GetText103()).AsList());
		request.IsBatch = record.GetValue(Resources.StringTable.GetText104()).AsBool();
		request.InsertHeader();
		return request;
	}

	/// <summary>
	/// Builds the header from labels localized for Culture. Template, date, fields and file name
	/// are always written, while the tags and attachments sections appear only when those lists are
	/// non-empty.
	/// </summary>
	void InsertHeader()
	{
		LabelSet labels = new LabelSet(this.Culture);
		string header = Resources.StringTable.GetText105() + labels.TemplateLabel + Resources.StringTable.GetText106() + this.Template.ToMarkup() +
					Resources.StringTable.GetText107() + labels.DateLabel + Resources.StringTable.GetText106() + this.Timestamp.ToString(Resources.StringTable.GetText108(), this.Culture) +
					Resources.StringTable.GetText107() + labels.FieldsLabel + Resources.StringTable.GetText106() + FormField.JoinMarkup(this.Fields) + Resources.StringTable.GetText109();

		if (this.Tags.Any())
			header += Resources.StringTable.GetText110() + labels.TagsLabel + Resources.StringTable.GetText106() + FormField.JoinMarkup(this.Tags) + Resources.StringTable.GetText109();

		header += Resources.StringTable.GetText110() + labels.FileNameLabel + Resources.StringTable.GetText106() + this.FileName + Resources.StringTable.GetText109();

		if (this.Attachments.Any())
		{
			header += Resources.StringTable.GetText110() + labels.AttachmentsLabel + Resources.StringTable.GetText106();

			// Only the last name gets empty text in place of a separator, so three attachments
			// give separators after the first and second.
			for (int index = 0; index < this.Attachments.Count; index++)
			{
				string separator = index + 1 < this.Attachments.Count ? Resources.StringTable.GetText88() : Resources.StringTable.GetText0();
				header += Resources.StringTable.GetText111() + this.Attachments[index].Name + separator + Resources.StringTable.GetText112();
			}

			header += Resources.StringTable.GetText113();
		}
		header += Resources.StringTable.GetText114();

		// Without the marker the header is prepended. With it, the header goes after the next '>',
		// or after GetText116 if that text follows directly; the length check keeps Substring in
		// range. If no '>' follows, IndexOf gives -1, Idx becomes 0 and insertion happens at the
		// start.
		int Idx = this.Content.IndexOf(Resources.StringTable.GetText115());
		if (Idx == -1)
			this.Content = header + this.Content;
		else
		{
			Idx = this.Content.IndexOf('>', Idx);
			Idx++;
			if (Idx + Resources.StringTable.GetText116().Length <= this.Content.Length && this.Content.Substring(Idx, Resources.StringTable.GetText116().Length) == Resources.StringTable.GetText116())
				this.Content = this.Content.Insert(Idx + Resources.StringTable.GetText116().Length, header);
			else
				this.Content = this.Content.Insert(Idx, header);
		}
	}
}}

namespace App.PrintService { static class Logger {
	/// <summary>
	/// Serializes Write and TrimLog, which share writer and fileName.
	/// </summary>
	static readonly object syncRoot = new object();
	/// <summary>
	/// 10 MiB, that is 10,485,760 bytes.
	/// </summary>
	const int DefaultMaxSize = 1024*1024*10;
	static readonly string logDirectory = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + Resources.StringTable.GetText133();
	static System.IO.StreamWriter writer = null;
	static string fileName = null;
	/// <summary>
	/// Until this sets a name, Write returns early. The writer is opened lazily by the first Write,
	/// not here.
	/// </summary>
	public static void Initialize(string name)
	{
		fileName = name;
		Info(Resources.StringTable.GetText117());
	}

	/// <summary>
	/// Makes later writes no-ops but leaves any open writer as it is.
	/// </summary>
	public static void ClearFileName()
	{
		fileName = null;
	}

	/// <summary>
	/// Over one minute, whole minutes and remaining seconds are shown; 75 s gives (int)1.25 = 1 and
	/// Seconds = 15. Over one second, total seconds are shown; otherwise milliseconds. Duration
	/// keeps the span positive if the clock moves back. If the action throws, nothing is logged and
	/// the exception propagates.
	/// </summary>
	public static void MeasureWithLabel(Action action, string label)
	{
		DateTime start = DateTime.Now;
		action();
		TimeSpan elapsed = ((DateTime.Now - start).Duration());
		string text = elapsed.TotalMinutes > 1 ?
			string.Format(Resources.StringTable.GetText120(),
				(int)elapsed.TotalMinutes, elapsed.Seconds) :
			elapsed.TotalSeconds > 1 ?
				string.Format(Resources.StringTable.GetText119(),
					elapsed.TotalSeconds) :
				elapsed.TotalMilliseconds.ToString() + Resources.StringTable.GetText118();
		Write(Resources.StringTable.GetText121(), Resources.StringTable.GetText122() + text + Resources.StringTable.GetText123() + label);
	}

	/// <summary>
	/// Same timing and formatting, but the caller's member name and line are filled in at the call
	/// site by the caller-info attributes.
	/// </summary>
	public static void MeasureCall(Action action, [System.Runtime.CompilerServices.CallerMemberName] string CallerName = "", [System.Runtime.CompilerServices.CallerLineNumber] int CallerLine = -1)
	{
		DateTime start = DateTime.Now;
		action();
		TimeSpan elapsed = DateTime.Now - start;
		elapsed = elapsed.Duration();
		string text = elapsed.TotalMinutes > 1 ?
			string.Format(Resources.StringTable.GetText120(),
				(int)elapsed.TotalMinutes, elapsed.Seconds) :
			elapsed.TotalSeconds > 1 ?
				string.Format(Resources.StringTable.GetText119(),
					elapsed.TotalSeconds) :
				elapsed.TotalMilliseconds.ToString() + Resources.StringTable.GetText118();
		Write(Resources.StringTable.GetText121(), string.Format(Resources.StringTable.GetText124(), CallerName, CallerLine, text));
	}

	public static void Info(params string[] Message)
	{
		Write(Resources.StringTable.GetText125(), Message);
	}

	public static void Warning(params string[] Message)
	{
		Write(Resources.StringTable.GetText126(), Message);
	}

	public static void Error(params string[] Message)
	{
		Write(Resources.StringTable.GetText127(), Message);
	}
	/// <summary>
	/// Everything runs under the lock, and every exception is swallowed, so logging never throws to
	/// callers. Message parts are joined with newlines with no trailing one. Each line is flushed
	/// at once so it reaches disk.
	/// </summary>
	static void Write(string level, params string[] Message)
	{
		lock (syncRoot)
		{
			try
			{
				if (string.IsNullOrWhiteSpace(fileName))
					return;
				string text = Resources.StringTable.GetText0();
				for (int index = 0; index < Message.Length; index++)
				{
					text += (Message[index]);
					if (index != Message.Length - 1)
						text += (Environment.NewLine);
				}
				string line = DateTime.Now.ToString(Resources.StringTable.GetText128()) + Resources.StringTable.GetText129() + System.Threading.Thread.CurrentThread.ManagedThreadId.ToString()
					+ Resources.StringTable.GetText130() + level + Resources.StringTable.GetText131() + text;
				// If OpenWriter fails it leaves writer null, the line is dropped and the next call
				// tries again.
				if (writer == null)
					OpenWriter();
				if (writer != null)
				{
					writer.WriteLine(line);
					writer.Flush();
				}
			}
			catch (Exception)
			{
			}
		}
	}

	/// <summary>
	/// Appends to an existing file. Otherwise it creates the directory first, so CreateText has
	/// somewhere to write.
	/// </summary>
	static void OpenWriter()
	{
		try
		{
			if (System.IO.File.Exists(logDirectory + Resources.StringTable.GetText132() + fileName))
				writer = System.IO.File.AppendText(logDirectory + Resources.StringTable.GetText132() + fileName);
			else
			{
				System.IO.Directory.CreateDirectory(logDirectory);
				writer = System.IO.File.CreateText(logDirectory + Resources.StringTable.GetText132() + fileName);
			}
		}
		catch (Exception)
		{
		}
	}
	/// <summary>
	/// The writer is disposed first so the file can be opened here. Only the last maxSize bytes are
	/// kept: the tail is read, the file truncated to maxSize and the tail written at offset 0. A 15
	/// MiB file with the default keeps bytes 5–15 MiB, and the cut can fall mid-line. If the file
	/// is missing, Open throws, writer stays null and the next Write reopens it.
	/// </summary>
	public static void TrimLog(int maxSize = DefaultMaxSize)
	{
		lock (syncRoot)
		{
			try
			{
				writer?.Dispose();
				writer = null;
				using (System.IO.FileStream stream = System.IO.File.Open(logDirectory + Resources.StringTable.GetText132() + fileName, System.IO.FileMode.Open))
					if (stream.Length > maxSize)
					{
						byte[] buffer = new byte[maxSize];
						stream.Seek(-(maxSize), System.IO.SeekOrigin.End);
						stream.Read(buffer, 0, maxSize);
						stream.SetLength(maxSize);
						stream.Seek(0, System.IO.SeekOrigin.Begin);
						stream.Write(buffer, 0, maxSize);
					}
				writer = System.IO.File.AppendText(logDirectory + Resources.StringTable.GetText132() + fileName);

			}
			catch (Exception)
			{ }
		}
	}
}}

namespace App.PrintService { static class HttpResponses
{
	/// <summary>
	/// Sets status and the two headers, then closes with an empty body; both values default to "*".
	/// </summary>
	public static void SendOk(System.Net.HttpListenerResponse response, string origin = "*", string methods = "*")
	{
		response.StatusCode = (int)System.Net.HttpStatusCode.OK;
		response.AddHeader(Resources.StringTable.GetText134(), origin);
		response.AddHeader(Resources.StringTable.GetText135(), methods);
		response.Close();
	}

	/// <summary>
	/// Logs before responding. ContentLength64 must be set before the body is written to the output
	/// stream.
	/// </summary>
	public static void SendError(System.Net.HttpListenerResponse response, string message, System.Net.HttpStatusCode status)
	{
		Logger.Error(Resources.StringTable.GetText136() + status.ToString() + Resources.StringTable.GetText137() + message);
		byte[] body = System.Text.Encoding.UTF8.GetBytes(Resources.StringTable.GetText138() + message + Resources.StringTable.GetText139());
		response.StatusCode = (int)status;
		response.ContentType = Resources.StringTable.GetText140();
		response.ContentLength64 = body.Length;
		response.OutputStream.Write(body, 0, body.Length);
		response.Close();
	}
}}

namespace App.PrintService { class TempFile : System.IDisposable {
	/// <summary>
	/// Each instance owns a fresh GUID directory under two fixed temp subfolders, so equal names
	/// never collide.
	/// </summary>
	public string Path { get; private set; }
	readonly string fileName;
	readonly string text;
	readonly byte[] bytes;
	bool disposed;
	string directory;
	TempFile(string name)
	{
		fileName = name;
	}

	public TempFile(string name, string content) : this(name)
	{
		text = content;
		this.Create();
	}
	public TempFile(string name, byte[] content) : this(name)
	{
		bytes = content;
		this.Create();
	}
	/// <summary>
	/// Backstop when Dispose is not called; Cleanup still runs at most once.
	/// </summary>
	~TempFile()
	{
		Cleanup();
	}

	void Create()
	{
		directory = System.IO.Path.Combine(System.IO.Path.GetTempPath(), Resources.StringTable.GetText141(), Resources.StringTable.GetText142(),
			Guid.NewGuid().ToString());
		System.IO.Directory.CreateDirectory(directory);
		string fullDirectory = System.IO.Path.GetFullPath(directory);
		// The resolved path must start with the directory plus a separator, compared ignoring
		// case. A name with ".." or a rooted path resolves outside and throws. The added separator
		// stops a sibling folder with the same prefix from passing.
		string fullPath = System.IO.Path.GetFullPath(System.IO.Path.Combine(fullDirectory, fileName));
		if (!fullPath.StartsWith(fullDirectory.TrimEnd(System.IO.Path.DirectorySeparatorChar) + System.IO.Path.DirectorySeparatorChar, StringComparison.OrdinalIgnoreCase))
			throw new ArgumentException("File name must stay inside the temporary directory.", nameof(fileName));
		this.Path = fullPath;
		// Byte content wins; text is written only when the byte constructor was not used.
		if (bytes != null)
			System.IO.File.WriteAllBytes(this.Path, bytes);
		else
			System.IO.File.WriteAllText(this.Path, text);
	}
	public void Dispose()
	{
		Cleanup();
		GC.SuppressFinalize(this);
	}

	/// <summary>
	/// Deletes the whole GUID directory recursively and ignores failures. disposed is set in
	/// finally, so even a failed delete is never retried.
	/// </summary>
	void Cleanup()
	{
		if (disposed)
			return;
		try
		{
			if (System.IO.Directory.Exists(directory))
				System.IO.Directory.Delete(directory, true);
			return;
		}
		catch
		{
			return;
		}
		finally
		{
			disposed = true;
		}
	}
}}
namespace App.PrintService { class LaunchHandler : IListenerHandler { public string GetLabel() { return Resources.StringTable.GetText194(); }

	/// <summary>
	/// For the first method the response is closed before the process starts, so the client is not
	/// kept waiting. The second method gets SendOk with the two table values, and anything else
	/// gets 405.
	/// </summary>
	public void HandleRequest(System.Net.HttpListenerContext context)
	{
		string method = context.Request.HttpMethod;
		switch (method)
		{
			case var m when m == Resources.StringTable.GetText195():
				context.Response.Close();
				System.Diagnostics.Process.Start(PdfBrewerNative.GetNativeDllPath(), Resources.StringTable.GetText197());
				break;
			case var m when m == Resources.StringTable.GetText196():
				HttpResponses.SendOk(context.Response, Resources.StringTable.GetText198(), Resources.StringTable.GetText199());
				break;
			default:
				HttpResponses.SendError(context.Response, Resources.StringTable.GetText200(), System.Net.HttpStatusCode.MethodNotAllowed);
				break;
		}
	}
}}
namespace App.PrintService { class PingHandler : IListenerHandler { public string GetLabel() { return Resources.StringTable.GetText201(); }

	public void HandleRequest(System.Net.HttpListenerContext context)
	{
		// Answers any method with the same fixed UTF-8 body, setting the length before writing.
		byte[] data = System.Text.Encoding.UTF8.GetBytes(Resources.StringTable.GetText202());
		context.Response.ContentLength64 = data.Length;
		context.Response.OutputStream.Write(data, 0, data.Length);
		context.Response.Close();
	}
}}
namespace App.PrintService { class PrintHandler : IListenerHandler { public string GetLabel() { return Resources.StringTable.GetText203(); }

	public void HandleRequest(System.Net.HttpListenerContext context)
	{
		string method = context.Request.HttpMethod;
		switch (method)
		{
			case var m when m == Resources.StringTable.GetText195():
				this.Print(context);
				break;
			case var m when m == Resources.StringTable.GetText196():
				HttpResponses.SendOk(context.Response, Resources.StringTable.GetText198(), Resources.StringTable.GetText199());
				break;
			default:
				HttpResponses.SendError(context.Response, Resources.StringTable.GetText200(), System.Net.HttpStatusCode.MethodNotAllowed);
				break;
		}
	}

	/// <summary>
	/// The response is closed before parsing, so the client hears nothing about parse or print
	/// failures. Those exceptions reach whoever called HandleRequest.
	/// </summary>
	void Print(System.Net.HttpListenerContext context)
	{
		string body;
		using (var reader = new System.IO.StreamReader(context.Request.InputStream))
			body = reader.ReadToEnd();
		context.Response.Close();

		PrintRequest request = PrintRequest.FromRecord(JsonValue.Parse(body).AsRecord());
		// Created before the try, so the finally disposes every file made even if the job throws
		// midway.
		List<TempFile> files = new List<TempFile>();
		try
		{
		using(var job = new Alvavex.Wrappers.BrewerApi.AlvavexPdfbrewerApiJob(0))
		{
			job.setProperty(Alvavex.Wrappers.BrewerApi.AlvavexProperty.LicenseCompany, LicenseProvider.LicenseCompany());
			job.setProperty(Alvavex.Wrappers.BrewerApi.AlvavexProperty.LicenseKey, LicenseProvider.LicenseKey());
			job.setProperty(Alvavex.Wrappers.BrewerApi.AlvavexProperty.FromOfficeAddin, Resources.StringTable.GetText204());
			job.setProperty(Alvavex.Wrappers.BrewerApi.AlvavexProperty.ApiSynchronization, Resources.StringTable.GetText37());
			job.setProperty(Resources.StringTable.GetText205(), Resources.StringTable.GetText206());
			job.setProperty(Resources.StringTable.GetText207(), request.FileName);
			job.setProperty(Resources.StringTable.GetText208(), request.FileName);
			job.setProperty(Resources.StringTable.GetText209(), request.Template.Value);
			job.setProperty(Resources.StringTable.GetText210(), FormField.JoinValues(request.Fields));
			job.setProperty(Resources.StringTable.GetText211(), FormField.JoinValues(request.Attributes));
			job.setProperty(Resources.StringTable.GetText212(), FormField.JoinValues(request.Tags));
			job.setProperty(Resources.StringTable.GetText213(), Attachment.JoinNames(request.Attachments));
			// count only rises for batch requests, numbering path properties 0..n-1. With two
			// batch attachments it formats 0 and 1 and ends at 2, which sets the extra flag.
			// Non-batch attachments are still listed by name and logged but not written.
			int count = 0;
			foreach (Attachment attachment in request.Attachments)
			{
				if (request.IsBatch)
				{
					files.Add(new TempFile(attachment.Name, attachment.Content));
					job.setProperty(string.Format(Resources.StringTable.GetText214(), count++), files.Last().Path);
				}
				Logger.Info(string.Format(Resources.StringTable.GetText215(), request.IsBatch, attachment.Name));
			}
			if (count > 0)
				job.setProperty(Resources.StringTable.GetText216(), Resources.StringTable.GetText204());

			// The content file is written last and set as the input just before start and print.
			files.Add(new TempFile(request.OutputFileName, request.Content));
			job.setProperty(Alvavex.Wrappers.BrewerApi.AlvavexProperty.InputFilename, files.Last().Path);
			job.start();
			job.print();
		}

		// Waits after the job is disposed but before the finally deletes the temp files, so they
		// stay on disk while prints are pending.
		Alvavex.Wrappers.BrewerApi.AlvavexPdfbrewerApiJob.WaitForAllPrints();
		}
		finally
		{
		files.ForEach(file => file.Dispose());
		}
	}
}}
