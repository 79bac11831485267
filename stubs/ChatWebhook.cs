// Stand-in for the chat service's incoming webhook that the feedback (Mailer) posts to: it listens on loopback and
// prints the fields of each post it gets. Alone: dotnet run --file stubs/ChatWebhook.cs [port]; then WWW_SERVER=its address.
#nullable disable
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

public class ChatWebhook : IDisposable
{
    readonly HttpListener listener = new HttpListener();

    /// <summary>The fields of each post received, in the order they came.</summary>
    public readonly BlockingCollection<Dictionary<string, string>> posts = new BlockingCollection<Dictionary<string, string>>();
    public readonly string url;

    /// <summary>Listens on 127.0.0.1 at port; 0 takes a free one.</summary>
    public ChatWebhook(int port)
    {
        if (port == 0)
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
        }
        url = "http://127.0.0.1:" + port;
        listener.Prefixes.Add(url + "/");
        listener.Start();
        Task.Run(Serve);
    }

    async Task Serve()
    {
        while (listener.IsListening)
        {
            HttpListenerContext context;
            try { context = await listener.GetContextAsync(); }
            catch (Exception) { return; } // closed
            string body;
            using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8)) body = reader.ReadToEnd();
            var fields = Fields(context.Request.QueryString["channel"], body);
            foreach (var field in fields) Console.WriteLine("webhook " + field.Key + ": " + field.Value.Replace("\n", "\\n"));
            context.Response.StatusCode = 200;
            context.Response.OutputStream.Write(Encoding.UTF8.GetBytes("ok"));
            context.Response.Close();
            posts.Add(fields);
        }
    }

    /// <summary>The channel, each "Key: value" line of the ```-fenced block, and the text after it.</summary>
    static Dictionary<string, string> Fields(string channel, string body)
    {
        var fields = new Dictionary<string, string> { { "channel", channel ?? "" } };
        string[] parts = body.Split("```");
        if (parts.Length < 3)
        {
            fields["text"] = body;
            return fields;
        }
        foreach (string line in parts[1].Split('\n'))
        {
            int colon = line.IndexOf(": ");
            if (colon > 0) fields[line.Substring(0, colon)] = line.Substring(colon + 2);
        }
        fields["text"] = string.Join("```", parts.Skip(2)).TrimStart('\n');
        return fields;
    }

    public void Dispose()
    {
        listener.Close();
    }

    public static void Main(string[] args)
    {
        using (var hook = new ChatWebhook(args.Length > 0 ? int.Parse(args[0]) : 0))
        {
            Console.WriteLine("listening on " + hook.url);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
