// Stand-in for the game's report and download servers (not those servers): a POST stores the
// report's form fields desc and log as a new file in a folder and answers OK; a GET answers the
// file of content/ named like the URL's last segment (blank placeholder bundles), else 404.
// Usage: dotnet run --project stubs/Server -- PORT FOLDER
using System;
using System.IO;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using System.Web;

public static class StandInServer
{
    public static HttpListener Start(int port, string folder)
    {
        HttpListener listener = new HttpListener();
        listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        listener.Start();
        Directory.CreateDirectory(folder);
        Task.Run(() =>
        {
            while (listener.IsListening)
            {
                try
                {
                    answer(listener.GetContext(), folder);
                }
                catch (HttpListenerException)
                {
                }
            }
        });
        return listener;
    }

    private static void answer(HttpListenerContext context, string folder)
    {
        byte[] body;
        if (context.Request.HttpMethod == "POST")
        {
            var form = HttpUtility.ParseQueryString(new StreamReader(context.Request.InputStream).ReadToEnd());
            string file = Path.Combine(folder, "report-" + DateTime.Now.Ticks + ".txt");
            File.WriteAllText(file, "desc: " + form["desc"] + "\nlog: " + form["log"]);
            Console.WriteLine("report received: " + form["desc"]);
            body = System.Text.Encoding.UTF8.GetBytes("OK");
        }
        else
        {
            string file = Path.Combine(AppContext.BaseDirectory, "content", Path.GetFileName(context.Request.Url.AbsolutePath));
            context.Response.StatusCode = File.Exists(file) ? 200 : 404;
            body = File.Exists(file) ? File.ReadAllBytes(file) : new byte[0];
        }
        context.Response.OutputStream.Write(body, 0, body.Length);
        context.Response.Close();
    }

    public static void Main(string[] args)
    {
        Start(int.Parse(args[0]), args[1]);
        Console.WriteLine("listening on 127.0.0.1:" + args[0]);
        Thread.Sleep(Timeout.Infinite);
    }
}
