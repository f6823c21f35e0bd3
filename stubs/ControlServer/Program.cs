// Stand-in for the remote configuration server: serves control.json over HTTP on 127.0.0.1, asked as a proxy for the game's link.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

public static class ControlServer
{
    public static void Main(string[] args)
    {
        int port = args.Length > 0 ? int.Parse(args[0]) : 8089;
        Start(port, File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "control.json")));
        Console.WriteLine("control server on 127.0.0.1:" + port);
        Task.Delay(-1).Wait();
    }

    // Answers POST of android/apps/control-new.php (any query or form) with the body, anything else with 404.
    public static TcpListener Start(int port, string body)
    {
        TcpListener listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        Task.Run(() =>
        {
            while (true)
            {
                using (TcpClient client = listener.AcceptTcpClient())
                {
                    Answer(client.GetStream(), body);
                }
            }
        });
        return listener;
    }

    static void Answer(NetworkStream stream, string body)
    {
        StreamReader reader = new StreamReader(stream);
        string[] request = (reader.ReadLine() ?? "").Split(' ');
        int length = 0;
        for (string line = reader.ReadLine(); !string.IsNullOrEmpty(line); line = reader.ReadLine())
        {
            if (line.StartsWith("Content-Length:", StringComparison.OrdinalIgnoreCase)) length = int.Parse(line.Substring(15));
        }
        char[] form = new char[length];
        reader.ReadBlock(form, 0, length);
        string target = request.Length > 1 ? request[1] : "";
        Uri uri = new Uri(new Uri("http://127.0.0.1/"), target);
        bool found = request[0] == "POST" && uri.AbsolutePath == "/android/apps/control-new.php";
        Console.WriteLine("control server: " + request[0] + " " + target + (length > 0 ? " " + new string(form) : "") + (found ? " 200" : " 404"));
        byte[] content = Encoding.UTF8.GetBytes(found ? body : "Not found");
        byte[] head = Encoding.ASCII.GetBytes((found ? "HTTP/1.1 200 OK" : "HTTP/1.1 404 Not Found") +
            "\r\nContent-Type: application/json\r\nContent-Length: " + content.Length + "\r\nConnection: close\r\n\r\n");
        stream.Write(head, 0, head.Length);
        stream.Write(content, 0, content.Length);
    }
}
