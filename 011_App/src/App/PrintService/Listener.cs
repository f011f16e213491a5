/*
 * The HTTP listener of the print service: each handler is registered under its label, the URL
 * path that it serves, and each request is handed to the handler of its path on a pool thread.
 */
using System;
using System.Collections.Generic;
using System.Net;

namespace App.PrintService
{
	class Listener : IDisposable
	{
		readonly HttpListener listener = new HttpListener();
		readonly Dictionary<string, IListenerHandler> handlers = new Dictionary<string, IListenerHandler>();

		public Listener(string prefix, params IListenerHandler[] handlers)
		{
			listener.Prefixes.Add(prefix);
			foreach (IListenerHandler handler in handlers)
				this.handlers.Add(handler.GetLabel(), handler);
		}

		public void Start()
		{
			listener.Start();
			listener.BeginGetContext(OnContext, null);
		}

		void OnContext(IAsyncResult result)
		{
			HttpListenerContext context;
			try
			{
				context = listener.EndGetContext(result);
			}
			catch (Exception) when (!listener.IsListening)
			{
				return;
			}
			listener.BeginGetContext(OnContext, null);

			string label = context.Request.Url.AbsolutePath.Trim('/');
			try
			{
				if (handlers.TryGetValue(label, out IListenerHandler handler))
					handler.HandleRequest(context);
				else
					HttpResponses.SendError(context.Response, "No handler for /" + label, HttpStatusCode.NotFound);
			}
			catch (Exception e)
			{
				Logger.Error(label, e.ToString());
				context.Response.Abort();
			}
		}

		public void Dispose()
		{
			listener.Close();
		}
	}
}
