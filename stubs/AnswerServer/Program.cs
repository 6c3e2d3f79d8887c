// Stand-in for the answers' server, which can't be had: it listens on the address given on its
// command line (http://localhost:8080/ by default) and prints each form posted to it, one field a
// line, until it is stopped.
using System;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Web;

public static class CAnswerServer
{
	public static void Main(string[] a_args)
	{
		HttpListener listener = new HttpListener();
		listener.Prefixes.Add(a_args.Length > 0 ? a_args[0] : "http://localhost:8080/");
		listener.Start();
		Console.WriteLine("listening on " + string.Join(", ", listener.Prefixes));
		while (true)
		{
			HttpListenerContext context = listener.GetContext();
			string strBody = new StreamReader(context.Request.InputStream).ReadToEnd();
			NameValueCollection fields = HttpUtility.ParseQueryString(strBody);
			foreach (string strName in fields.AllKeys)
				Console.WriteLine(strName + ": " + fields[strName]);
			Console.Out.Flush();
			context.Response.Close();
		}
	}
}
