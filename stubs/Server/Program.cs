// Stand-in for the game's web server: only the two calls the game makes. It answers updateUserStatus
// with OK and insertUserScore with the scores received so far, one a line, highest first.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Web;

public static class Program
{
    public static void Main()
    {
        HttpListener listener = new HttpListener();
        // A wildcard host also takes the requests the game sends through its proxy setting.
        listener.Prefixes.Add("http://+:8080/");
        listener.Start();
        Console.WriteLine("Listening on port 8080.");
        List<int> scores = new List<int>();
        while (true)
        {
            HttpListenerContext context = listener.GetContext();
            NameValueCollection form = HttpUtility.ParseQueryString(new StreamReader(context.Request.InputStream).ReadToEnd());
            string path = context.Request.Url.AbsolutePath;
            Console.WriteLine(path + " " + string.Join(", ", form.AllKeys.Select(key => key + "=" + form[key])));
            string answer = "OK";
            if (path.EndsWith("/insertUserScore"))
            {
                scores.Add(int.Parse(form["score"]));
                answer = string.Join("\n", scores.OrderByDescending(score => score));
            }
            byte[] body = Encoding.UTF8.GetBytes(answer);
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.Close();
        }
    }
}
