/*
 * Static HTTP control panel on localhost whose WebServer calls SendResponse for each request.
 * Posts to a "command" page carry a form-encoded body, and sessions keyed by a hash of the
 * client's IP string hold a one-time token. Each accepted command marks its token used, issues a
 * new one and returns "token^result". Start must run before AddTextToOutputBuffer, since it
 * creates outputBuffer, and SetConsole must run before a serverCommand, which is queued for the
 * console's Update.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Security;
using System.Security.Cryptography;
using UnityEngine;

public static class ControlPanel
{
	private struct SessionToken
	{
		public string Token;

		public DateTime GeneratedDateTime;
	}

	/// <summary>
	/// Compared against whole elapsed minutes, so an age of 5.9 minutes truncates to 5 and passes,
	/// while 6.0 fails.
	/// </summary>
	private const int TokenLifetimeMinutes = 5;

	private const int MaxOutputLines = 1000;

	private static List<string> prefixes = new List<string>();

	private static string prefixFormat = "http://localhost:{0}/";

	private static WebServer webServer;

	private static Dictionary<string, string> templates = new Dictionary<string, string>();

	private static Dictionary<int, ControlPanel.SessionToken> sessions = new Dictionary<int, ControlPanel.SessionToken>();

	private static List<string> usedTokens = new List<string>();

	private static ConsoleSdtd console;

	private static List<string> outputBuffer;

	/// <summary>
	/// Each of 32 random bytes picks a character by modulo over the 62-character alphabet, and the
	/// local time is stamped on the token.
	/// </summary>
	private static ControlPanel.SessionToken GenerateToken()
	{
		int lengthToken = 32;
		byte[] array = new byte[lengthToken];
		new RNGCryptoServiceProvider().GetBytes(array);
		string chars = "abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789";
		char[] token = new char[lengthToken];
		for (int i = 0; i < lengthToken; i++)
		{
			token[i] = chars[array[i] % chars.Length];
		}
		return new ControlPanel.SessionToken
		{
			Token = new string(token),
			GeneratedDateTime = DateTime.Now
		};
	}

	/// <summary>
	/// Templates and the prefix are set only on the first Start, so later calls reuse the first
	/// port's prefix; the output buffer is recreated on every call.
	/// </summary>
	public static void Start(int port)
	{
		if (ControlPanel.templates.Count == 0)
		{
			ControlPanel.templates.Add("template", ControlPanel.LoadTemplate("template"));
			ControlPanel.templates.Add("controlMenu", ControlPanel.LoadTemplate("controlMenu"));
			ControlPanel.templates.Add("login", ControlPanel.LoadTemplate("login"));
			ControlPanel.templates.Add("dialog", ControlPanel.LoadTemplate("dialog"));
		}
		if (ControlPanel.prefixes.Count == 0)
		{
			ControlPanel.prefixes.Add(string.Format(ControlPanel.prefixFormat, port));
		}
		ControlPanel.outputBuffer = new List<string>();
		ControlPanel.webServer = new WebServer(ControlPanel.prefixes.ToArray(), ControlPanel.SendResponse);
		ControlPanel.webServer.Run();
	}

	public static void SetConsole(ConsoleSdtd console)
	{
		ControlPanel.console = console;
	}

	public static bool IsStarted()
	{
		return ControlPanel.webServer != null;
	}

	public static void End()
	{
		if (ControlPanel.webServer != null)
		{
			ControlPanel.webServer.Stop();
		}
		ControlPanel.webServer = null;
	}

	public static string SendResponse(HttpListenerRequest request)
	{
		// All requests from one address share a uid and so a session.
		int hashCode = request.RemoteEndPoint.Address.ToString().GetHashCode();
		return ControlPanel.HandleRequest(request.Url.ToString(), hashCode, request);
	}

	public static void AddTextToOutputBuffer(string text)
	{
		lock (ControlPanel.outputBuffer)
		{
			if (ControlPanel.outputBuffer.Count >= ControlPanel.MaxOutputLines)
			{
				ControlPanel.outputBuffer.RemoveAt(0);
			}
			ControlPanel.outputBuffer.Add(text);
		}
	}

	/// <summary>
	/// The page is the text after the last '/'. A command is accepted only when the session exists,
	/// the token matches, it is within its lifetime and it is unused. Any other token presented
	/// drops the session, and the request then falls through to login handling or the login page
	/// prefixed with "null^".
	/// </summary>
	private static string HandleRequest(string url, int uid, HttpListenerRequest request)
	{
		string[] parts = url.Split('/');
		string page = parts[parts.Length - 1];
		if (page.Contains(".ico"))
		{
			return string.Empty;
		}
		if (page.Contains("command"))
		{
			string body = new StreamReader(request.InputStream, request.ContentEncoding).ReadToEnd();
			Dictionary<string, string> dictionary = ControlPanel.ParseCommands(body);
			// The body must contain a "command" key, or this indexer throws.
			string command = dictionary["command"];
			lock (ControlPanel.sessions)
			{
				if (ControlPanel.sessions.ContainsKey(uid) && dictionary.ContainsKey("token"))
				{
					string token = dictionary["token"];
					if (token == ControlPanel.sessions[uid].Token)
					{
						TimeSpan timeSpan = DateTime.Now - ControlPanel.sessions[uid].GeneratedDateTime;
						if ((int)timeSpan.TotalMinutes <= ControlPanel.TokenLifetimeMinutes && !ControlPanel.usedTokens.Contains(ControlPanel.sessions[uid].Token))
						{
							ControlPanel.usedTokens.Add(ControlPanel.sessions[uid].Token);
							ControlPanel.sessions[uid] = ControlPanel.GenerateToken();
							return ControlPanel.sessions[uid].Token + "^" + ControlPanel.ExecuteCommand(dictionary, uid);
						}
					}
					ControlPanel.sessions.Remove(uid);
				}
			}
			if (command == "login")
			{
				return ControlPanel.Login(dictionary, uid);
			}
			return "null^" + ControlPanel.RenderTemplate("login", uid);
		}
		return ControlPanel.RenderTemplate("template", uid);
	}

	/// <summary>
	/// A matching password creates or replaces the session token; a wrong one removes any existing
	/// session.
	/// </summary>
	private static string Login(Dictionary<string, string> commParms, int uid)
	{
		if (commParms["password"] == GamePrefs.GetString(EnumGamePrefs.ControlPanelPassword))
		{
			lock (ControlPanel.sessions)
			{
				if (ControlPanel.sessions.ContainsKey(uid))
				{
					ControlPanel.sessions[uid] = ControlPanel.GenerateToken();
				}
				else
				{
					ControlPanel.sessions.Add(uid, ControlPanel.GenerateToken());
				}
				return ControlPanel.sessions[uid].Token + "^Logged In";
			}
		}
		lock (ControlPanel.sessions)
		{
			if (ControlPanel.sessions.ContainsKey(uid))
			{
				ControlPanel.sessions.Remove(uid);
			}
		}
		return "null^Login Failed";
	}

	private static string LoadTemplate(string name)
	{
		// Loaded from Resources under Html/ as a text asset.
		TextAsset textAsset = Resources.Load("Html/" + name) as TextAsset;
		return textAsset.text;
	}

	/// <summary>
	/// "controlMenu" renders the menu page. "serverCommand" is only queued, and its result appears
	/// later in the output buffer. "consoleOutput" returns every buffered line HTML-escaped and
	/// followed by &lt;br&gt;.
	/// </summary>
	private static string ExecuteCommand(Dictionary<string, string> commParms, int uid)
	{
		if (commParms["command"] == "control")
		{
			if (commParms["control"] == "controlMenu")
			{
				return ControlPanel.RenderTemplate("controlMenu", uid);
			}
			return string.Empty;
		}
		else
		{
			if (commParms["command"] == "serverCommand")
			{
				ControlPanel.console.QueueCommand(commParms["serverCommand"]);
				return string.Empty;
			}
			if (commParms["command"] == "consoleOutput")
			{
				string output = string.Empty;
				lock (ControlPanel.outputBuffer)
				{
					foreach (string line in ControlPanel.outputBuffer)
					{
						output = output + SecurityElement.Escape(line ?? string.Empty) + "<br>";
					}
				}
				return output;
			}
			return ControlPanel.RenderDialog("Command not found", "Command, " + SecurityElement.Escape(commParms["command"] ?? string.Empty) + ", not found");
		}
	}

	/// <summary>
	/// The key is the text before the first '='; the value is only the URL-decoded text between the
	/// first and second '=', so "a=b=c" gives "b". Keys are not decoded, and a repeated key makes
	/// Dictionary.Add throw.
	/// </summary>
	private static Dictionary<string, string> ParseCommands(string commandString)
	{
		Dictionary<string, string> dictionary = new Dictionary<string, string>();
		string[] pairs = commandString.Split('&');
		foreach (string pair in pairs)
		{
			string key = pair.Split('=')[0];
			string value = (pair.IndexOf('=') < 0) ? string.Empty : WebUtility.UrlDecode(pair.Split('=')[1]);
			dictionary.Add(key, value);
		}
		return dictionary;
	}

	private static string RenderTemplate(string name, int uid)
	{
		string html = ControlPanel.templates[name].Replace("{GameName}", GamePrefs.GetString(EnumGamePrefs.GameName));
		return html.Replace("{GameHost}", GamePrefs.GetString(EnumGamePrefs.ServerName)).Replace("{UID}", uid.ToString());
	}

	private static string RenderDialog(string title, string content)
	{
		return ControlPanel.templates["dialog"].Replace("{Title}", title).Replace("{Content}", content);
	}
}
