// Stand-in for the survey server QueryWrapper.Upload posts the questionnaire to (not this game's, and
// not to be had): a small HttpListener on 127.0.0.1 that keeps the form fields of each POST it receives.
// The game is pointed at it through the GAME_SURVEY_URL environment variable (Url below).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;

public class SurveyServer : IDisposable
{
    readonly HttpListener m_Listener = new HttpListener();

    /// <summary>The form fields of each POST received, in order.</summary>
    public readonly List<Dictionary<string, string>> Forms = new List<Dictionary<string, string>>();

    public string Url { get; }

    public SurveyServer()
    {
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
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
            context.Response.StatusCode = 200;
            context.Response.Close();
        }
    }

    public void Dispose()
    {
        m_Listener.Close();
    }
}
