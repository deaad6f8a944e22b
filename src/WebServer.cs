/*
 * Serves HTTP on the given prefixes: the constructor starts listening, Run answers requests one at
 * a time on a background thread, and Stop ends both.
 */
using System;
using System.Net;
using System.Text;

/// <summary>
/// Answers each HTTP request on its prefixes with the text that its handler returns.
/// </summary>
public class WebServer
{
	private HttpListener listener = new HttpListener();

	private Func<HttpListenerRequest, string> handler;

	public WebServer(string[] _prefixes, Func<HttpListenerRequest, string> _handler)
	{
		foreach (string prefix in _prefixes)
		{
			this.listener.Prefixes.Add(prefix);
		}
		this.handler = _handler;
		this.listener.Start();
	}

	public void Run()
	{
		ThreadMaster.Create("WebServer", () =>
		{
			try
			{
				while (this.listener.IsListening)
				{
					// GetContext blocks until a request comes; once Stop runs it throws, and the
					// catches below end the thread without logging.
					HttpListenerContext context = this.listener.GetContext();
					try
					{
						// Encoding first lets ContentLength64 carry the byte count rather than the
						// character count.
						byte[] bytes = Encoding.UTF8.GetBytes(this.handler(context.Request));
						context.Response.ContentLength64 = bytes.Length;
						context.Response.OutputStream.Write(bytes, 0, bytes.Length);
					}
					catch (Exception e)
					{
						Log.Error("WebServer: " + e.Message);
						context.Response.StatusCode = 500;
					}
					// Closing the output stream completes the response and frees the context.
					context.Response.OutputStream.Close();
				}
			}
			catch (HttpListenerException)
			{
			}
			catch (ObjectDisposedException)
			{
			}
		});
	}

	public void Stop()
	{
		this.listener.Stop();
		this.listener.Close();
	}
}
