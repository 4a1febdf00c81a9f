// Stand-in for the survey server QueryWrapper.Upload posts the questionnaire to (not this game's, and
// not to be had): a small HttpListener on 127.0.0.1 that keeps the form fields of each POST it receives.
// The game is pointed at it through the GAME_SURVEY_URL environment variable (Url below). Run by itself,
// `dotnet run --project stubs/SurveyServer -- <port>` serves on that port and prints each form it receives.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;

public class SurveyServer : IDisposable
{
    readonly HttpListener m_Listener = new HttpListener();

    /// <summary>The form fields of each POST received, in order.</summary>
    public readonly List<Dictionary<string, string>> Forms = new List<Dictionary<string, string>>();

    public string Url { get; }

    public static void Main(string[] args)
    {
        using (SurveyServer server = new SurveyServer(args.Length > 0 ? int.Parse(args[0]) : 0))
        {
            Console.WriteLine("survey stand-in at " + server.Url);
            System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
        }
    }

    /// <summary>Serves on that port of 127.0.0.1, or on a free one.</summary>
    public SurveyServer(int port = 0)
    {
        if (port == 0)
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
        }
        Url = "http://127.0.0.1:" + port + "/server/cooksubmit/";
        m_Listener.Prefixes.Add(Url);
        m_Listener.Start();
        Task.Run(Serve);
    }

    async Task Serve()
    {
        while (m_Listener.IsListening)
        {
            HttpListenerContext context;
            try
            {
                context = await m_Listener.GetContextAsync();
            }
            catch (Exception)
            {
                return;
            }
            string body;
            using (StreamReader reader = new StreamReader(context.Request.InputStream, context.Request.ContentEncoding))
                body = reader.ReadToEnd();
            Dictionary<string, string> form = new Dictionary<string, string>();
            foreach (string pair in body.Split('&', StringSplitOptions.RemoveEmptyEntries))
            {
                string[] kv = pair.Split('=', 2);
                form[WebUtility.UrlDecode(kv[0])] = kv.Length > 1 ? WebUtility.UrlDecode(kv[1]) : "";
            }
            lock (Forms)
                Forms.Add(form);
            Console.WriteLine("form: " + string.Join(", ", form.Select(f => f.Key + "=" + f.Value)));
            context.Response.StatusCode = 200;
            context.Response.Close();
        }
    }

    public void Dispose()
    {
        m_Listener.Close();
    }
}
