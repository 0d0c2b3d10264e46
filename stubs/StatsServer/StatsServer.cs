// Stand-in for the game's stats server: listens on 127.0.0.1:12000, answers 200 to
// /Save.aspx?data=... and prints each line that it decodes from the Base64 data.
using System;
using System.Net;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

public static class StatsServer
{
	public static void Main()
	{
		Start("http://127.0.0.1:12000/", Console.WriteLine);
		Console.WriteLine("Listening on 127.0.0.1:12000");
		Thread.Sleep(Timeout.Infinite);
	}

	/// <summary>
	/// Serves until the returned listener is stopped; each decoded line goes to received.
	/// </summary>
	public static HttpListener Start(string prefix, Action<string> received)
	{
		HttpListener listener = new HttpListener();
		listener.Prefixes.Add(prefix);
		listener.Start();
		Task.Run(() =>
		{
			while (listener.IsListening)
			{
				HttpListenerContext context;
				try
				{
					context = listener.GetContext();
				}
				catch (Exception)
				{
					return;
				}
				string data = context.Request.QueryString["data"];
				context.Response.StatusCode = 400;
				try
				{
					if (context.Request.Url.AbsolutePath == "/Save.aspx" && data != null)
					{
						received(Encoding.UTF8.GetString(Convert.FromBase64String(data)));
						context.Response.StatusCode = 200;
					}
				}
				catch (FormatException)
				{
				}
				context.Response.Close();
			}
		});
		return listener;
	}
}
