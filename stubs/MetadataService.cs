using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Newtonsoft.Json;

/// <summary>
/// Stand-in for the cloud instance metadata service that IamRoleCredentials asks for the role name
/// and the role's temporary keys. It is a plain HTTP proxy-style server on 127.0.0.1: with the
/// program's proxy setting (AppSettings Sandboxed, ProxyHost, ServerPort) pointing at it, the
/// requests for the metadata address come here, and it answers the role-name request with
/// RoleName and the credentials request for that role with JSON made from its own settings.
/// Every other request gets 404. Nothing is forwarded anywhere.
/// </summary>
public sealed class MetadataService : IDisposable
{
    public string RoleName = "test-role";
    public string AccessKeyId = "ASIAMETADATASTANDIN";
    public string SecretAccessKey = "metadata-stand-in-secret";
    public string Token = "metadata-stand-in-token";
    public DateTime Expiration = DateTime.UtcNow.AddHours(6);

    private readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);

    public int Port { get { return ((IPEndPoint)listener.LocalEndpoint).Port; } }

    public MetadataService()
    {
        listener.Start();
        new Thread(Serve) { IsBackground = true }.Start();
    }

    private void Serve()
    {
        try
        {
            while (true)
            {
                TcpClient client = listener.AcceptTcpClient();
                using (client)
                try
                {
                    NetworkStream stream = client.GetStream();
                    var reader = new StreamReader(stream, Encoding.ASCII);
                    string[] requestLine = (reader.ReadLine() ?? "").Split(' ');
                    while (!string.IsNullOrEmpty(reader.ReadLine())) { }
                    string path = requestLine.Length > 1 ? requestLine[1] : "";
                    if (path.StartsWith("http://")) path = new Uri(path).AbsolutePath;
                    string body = null;
                    if (path.EndsWith("/iam/security-credentials/")) body = RoleName;
                    else if (path.EndsWith("/iam/security-credentials/" + RoleName))
                        body = JsonConvert.SerializeObject(new { Code = "Success", AccessKeyId, SecretAccessKey, Token, Expiration = Expiration.ToUniversalTime() });
                    byte[] content = Encoding.UTF8.GetBytes(body ?? "");
                    string head = string.Format("HTTP/1.1 {0}\r\nContent-Type: text/plain\r\nContent-Length: {1}\r\nConnection: close\r\n\r\n",
                        body == null ? "404 Not Found" : "200 OK", content.Length);
                    byte[] headBytes = Encoding.ASCII.GetBytes(head);
                    stream.Write(headBytes, 0, headBytes.Length);
                    stream.Write(content, 0, content.Length);
                }
                catch (IOException) { }
            }
        }
        catch (SocketException) { }
        catch (ObjectDisposedException) { }
    }

    public void Dispose()
    {
        listener.Stop();
    }
}
