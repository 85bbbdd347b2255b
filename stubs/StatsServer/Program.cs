// Stand-in for the statistics server (Statistics.ashx) that BrabeDor.Utilities.Communication posts
// to, which can't be reached from here. Usage: mono StatsServer.exe PORT LOGFILE
// It listens on http://*:PORT/, so it answers requests that reach it as a proxy whatever their
// host. For each POST to /Statistics.ashx it appends "Program Method Data" to LOGFILE and answers
// with the Data value as it arrived.
using System;
using System.IO;
using System.Net;
using System.Text;

namespace StatsServer
{
    class Program
    {
        static void Main(string[] args)
        {
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add("http://*:" + args[0] + "/");
            listener.Start();
            Console.WriteLine("Listening on port " + args[0]);

            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                string answer = "";

                if (context.Request.HttpMethod == "POST" && context.Request.Url.AbsolutePath == "/Statistics.ashx")
                {
                    string body = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
                    string program = "", method = "", data = "";

                    // Communication writes the values as they are: no URL encoding to undo.
                    foreach (string pair in body.Split('&'))
                    {
                        int i = pair.IndexOf('=');
                        string name = i < 0 ? pair : pair.Substring(0, i);
                        string value = i < 0 ? "" : pair.Substring(i + 1);

                        if (name == "Program") program = value;
                        else if (name == "Method") method = value;
                        else if (name == "Data") data = value;
                    }

                    File.AppendAllText(args[1], program + " " + method + " " + data + Environment.NewLine);
                    answer = data;
                }
                else
                    context.Response.StatusCode = 404;

                byte[] bytes = Encoding.UTF8.GetBytes(answer);
                context.Response.ContentLength64 = bytes.Length;
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
        }
    }
}
