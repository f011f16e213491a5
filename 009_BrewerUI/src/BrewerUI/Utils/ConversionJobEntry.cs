namespace BrewerUI.Utils
{
	using BrewerUI.BatchProgress;
	using SimpleJSON;
	using System;
	using System.IO;
	using System.Diagnostics;
	using System.Threading.Tasks;
	using System.Windows;

	/// <summary>
	/// Estrutura utilizada no despache das conversões em lote.
	/// </summary>
	public class ConversionJobEntry : BatchJobEntry
	{
		/// <summary>
		/// Caminho do arquivo que carrega o documento convertido.
		/// </summary>
		string Document;

		/// <summary>
		/// Caminho do arquivo que irá receber o resultado do TrackFile.
		/// </summary>
		string resultFilename_;

		/// <summary>
		/// Data da Escrita da última versão do Documento no instante que a conversão foi solicitada.
		/// </summary>
		DateTime LastWrite;

		/// <summary>
		/// Ultimo progresso.
		/// </summary>
		int LastProgress;

		/// <summary>
		/// Armazena o process ID da conversão.
		/// </summary>
		int PID;

		/// <summary>
		/// Construtor.
		/// </summary>
		/// <param name="TrackFile">Arquivo usado para rastrar o progresso da conversão.</param>
		/// <param name="Document">Caminho do documento gerado pela conversão.</param>
		/// <param name="resultFilename">Caminho do arquivo que receberá o resultado da conversão.</param>
		public ConversionJobEntry(string TrackFile, string Document, string resultFilename)
		{
			this.TrackFile = TrackFile;
			resultFilename_ = resultFilename;
			this.Document = Document;

			//Obtém a última escrita do Documento.
			if (File.Exists(Document))
			{ LastWrite = File.GetLastWriteTimeUtc(Document); }

			// Until the track file reports steps, progress is shown as indeterminate.
			JobIndeterminate = true;
		}

		/// <summary>
		/// Arquivo que rastreia a conversão.
		/// </summary>
		public string TrackFile { get; set; }

		/// <summary>
		/// Nome do Arquivo Gerado.
		/// </summary>
		public override string Name
		{ get { return Path.GetFileName(Document); } }

		/// <summary>
		/// Executor.
		/// </summary>
		public override bool Executor()
		{
			//Aguarda a rastreamento ser concluido.
			while (File.Exists(TrackFile) && LastProgress < 100 && Status != BatchJobStatus.Canceled)
			{ System.Threading.Thread.Sleep(250); }

			//Aguarda o sistema criar o arquivo de resultado.
			for (int i = 0; i < 40; i++)
			{
				if (File.Exists(resultFilename_))
				{ break; }
				else
				{ System.Threading.Thread.Sleep(100); }
			}

			//Verifica se o arquivo de resultado existe, caso não exista, então algo deu errado.
			if (!File.Exists(resultFilename_))
			{
				//Verifica se o documento ainda não foi criado ou se continua com a mesma "data de última modificação".
				if (!File.Exists(Document) || File.GetLastWriteTimeUtc(Document) == LastWrite)
				{
					// The result file never appeared and the document is missing or has the same
					// write time recorded at construction, so no new output exists.
					// Dispatcher.Invoke sets the message on the UI thread.
					Application.Current.Dispatcher.Invoke(() => JobErrorMessage = (string)BrewerUI.Localization.PublicVoidProxyElements.Peek("ConversionErrorGeneratingDocument"));
					return false;
				}
				else
				{ return true; }
			}

			//Realiza a leitura do arquivo de resultado e então o deleta.
			string resultOutput = "";
			// The converter may still hold the file open, so the read is retried once after a
			// short pause.
			try
			{ resultOutput = File.ReadAllText(resultFilename_); }
			catch
			{
				//Aguarda um instante e tenta novamente.
				System.Threading.Thread.Sleep(100);
				try
				{ resultOutput = File.ReadAllText(resultFilename_); }
				catch
				{
					Application.Current.Dispatcher.Invoke(() => JobErrorMessage = (string)BrewerUI.Localization.PublicVoidProxyElements.Peek("ConversionErrorGeneratingDocument"));
					return false;
				}
			}
			var FileJson = JSON.Parse(resultOutput).AsObject;
			// The result file is removed after reading so a later job does not pick it up.
			File.Delete(resultFilename_);

			// A result that says HadError, or that names a path which does not exist, counts as a
			// failure even if parsing succeeded.
			if (!File.Exists((string)FileJson["Path"]) || FileJson["HadError"].AsBool)
			{
				Application.Current.Dispatcher.Invoke(() => JobErrorMessage = (string)BrewerUI.Localization.PublicVoidProxyElements.Peek("ConversionErrorGeneratingDocument"));
				return false;
			}
			else
			{
				// The converter may report a different output path, so ItemAction opens the path
				// from the result instead of the one given.
				Document = (string)FileJson["Path"];
				return true;
			}
		}

		/// <summary>
		/// Before Cancelation.
		/// </summary>
		public override void BeforeCancelation()
		{
			// The PID is only known once GetProgress has read it, so until then the track file is
			// polled in the background until the worker writes its PID.
			if (PID == 0)
			{
				//Continua lendo o arquivo até que a PID seja encontrada e então encerra o processo.
				PendingTasks.Add(Task.Run((Action)(() =>
				{
					while (File.Exists(TrackFile))
					{
						using (FileStream Reader = new FileStream(TrackFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
						{
							using (StreamReader SReader = new StreamReader(Reader))
							{
								// The worker may not have written a complete object yet; keep
								// polling until a non-blank PID is present.
								if ((JSONNode.Parse(SReader.ReadToEnd()) is JSONObject Json) && !string.IsNullOrWhiteSpace(Json["PID"]))
								{
									Process.GetProcessById(Json["PID"].AsInt).Kill();
									break;
								}
							}
						}

						System.Threading.Thread.Sleep(250);
					}

					File.Delete(TrackFile);
				})));
			}
			else
			{
				try
				{ Process.GetProcessById(PID).Kill(); }
				catch
				{ }
				File.Delete(TrackFile);
			}
		}

		/// <summary>
		/// Cancel Executor.
		/// </summary>
		public override void CancelExecutor()
		{
		}

		/// <summary>
		/// Get Progress.
		/// </summary>
		public override int GetProgress()
		{
			// Reset before reading so that an unreadable or empty track file reports 0 and leaves
			// the Executor wait loop running.
			LastProgress = 0;

			//Abre e lê o arquivo de controle e determina o progresso.
			try
			{
				using (FileStream Reader = new FileStream(TrackFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
				using (StreamReader SReader = new StreamReader(Reader))
				{
					var Json = JSONNode.Parse(SReader.ReadToEnd()) as JSONObject;

					//Caso não possua nenhum dos JSON's.
					if (((JSONNode)Json == null) || Json.Count == 0)
					{ JobIndeterminate = true; }
					else
					{
						// Progress is the share of steps done, truncated to an int; for example,
						// step 3 of 8 gives 100.0 * 3 / 8 = 37.5, reported as 37.
						LastProgress = (int)(100.0 * Json["CurrentStep"].AsDouble / Json["AmountSteps"].AsInt);
						JobIndeterminate = false;

						// Capture the PID only once, so cancellation can kill the worker directly.
						if (PID == 0 && !string.IsNullOrWhiteSpace(Json["PID"]))
						{ PID = Json["PID"].AsInt; }
					}
				}
			}
			catch { JobIndeterminate = true; }

			return LastProgress;
		}

		/// <summary>
		/// Item Action.
		/// </summary>
		public override void ItemAction()
		{
			// Only a finished job has a document to open.
			if (this.Status == BatchJobStatus.Completed)
			{ Process.Start(Document); }
		}
	}
}
