/*
 * Runs a loopback TCP server that takes one text request per connection, fetches the requested URL
 * over TLS 1.2 through DMHttpRequest, and sends the fetched text back. Each request is read until
 * it ends with a fixed marker, and then the cmd, url, charset and cookie values are pulled from
 * tag pairs. Clients are served one after another on a single thread, and each socket is closed
 * after its reply.
 */
using Renretec.Net.Web;
using Obremex.CommonLib.Util;
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace Tls12Request
{
    class Program
    {

        /// <summary>
        /// Blocks for the life of the process, accepting and serving one client at a time.
        /// </summary>
        static void socket()
        {
            // Bound to IPAddress.Loopback, so only processes on the same machine can connect.
            int port = 54321;
            var listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Console.WriteLine("Server Started");
            try
            {
                while (true)
                {
                    var socket = listener.AcceptSocket();
                    if (socket.Connected)
                    {
                        try
                        {
                            // Both timeouts are 10000 ms (10 s), so a client that stops sending
                            // makes Receive throw instead of blocking forever.
                            socket.ReceiveTimeout = 10000;
                            socket.SendTimeout = 10000;
                            Console.WriteLine("Client connected");
                            string strResult = "";
                            // A single stateful Decoder is used for the whole message, so a
                            // multi-byte UTF-8 character split across two reads is still decoded
                            // correctly.
                            Decoder decoder = System.Text.Encoding.UTF8.GetDecoder();
                            // Text is appended read by read until it ends with the marker string,
                            // so the marker must be the very last thing the client sends.
                            do
                            {
                                byte[] bytes = new byte[1024];
                                // A return of 0 means the peer closed the connection, and parsing
                                // goes ahead with whatever has arrived.
                                int length = socket.Receive(bytes);
                                if (length == 0)//断开连接了
                                {
                                    break;
                                }
                                char[] chars = new char[1024];
                                string str = new string(chars, 0, decoder.GetChars(bytes, 0, length, chars, 0));
                                strResult += str;
                            } while (!strResult.EndsWith("ppdrequest.data.transfer.over"));

                            Console.WriteLine("recv over");

                            if (strResult == "exit")
                            {
                                break;
                            }
                            // The lookbehind and lookahead keep the tags out of the match, and the
                            // lazy .*? stops at the first closing tag.
                            string cmd = RegexHelper.MatchOnceMultiLine(strResult, "(?<=<cmd>).*?(?=</cmd>)");
                            string url = RegexHelper.MatchOnceMultiLine(strResult, "(?<=<url>).*?(?=</url>)");
                            Console.WriteLine("url:{0}", url);
                            string charset = RegexHelper.MatchOnceMultiLine(strResult, "(?<=<charset>).*?(?=</charset>)");
                            string cookie = RegexHelper.MatchOnceMultiLine(strResult, "(?<=<cookie>).*?(?=</cookie>)");
                            DMHttpRequest req = new DMHttpRequest();
                            string html = "";
                            if (cmd != null && cmd == "get_moved_url")
                            {
                                req._spt = System.Net.SecurityProtocolType.Tls12;
                                html = req.RequestMovedUrl(url, cookie);
                            }
                            else
                            {
                                req._spt = System.Net.SecurityProtocolType.Tls12;
                                // Up to two attempts are made, and the first non-empty result is
                                // kept.
                                for (int i = 0; i < 2; i++)
                                {
                                    html = req.getStringData(url, charset, cookie);
                                    if (!string.IsNullOrEmpty(html))
                                    {
                                        break;
                                    }
                                    Console.WriteLine(req.LastestRR.error);
                                }
                            }
                            byte[] datas = System.Text.Encoding.UTF8.GetBytes(html);

                            // No terminator is appended, so the client learns the reply has ended
                            // only when the socket is closed below.
                            socket.Send(datas);
                        }
                        catch (Exception ex)
                        {
                            // Per-client errors are logged, and the server then goes on to the
                            // next connection.
                            Console.WriteLine(ex.ToString());
                        }
                    }
                    socket.Close();//断开连接
                    socket.Dispose();
                }
                Console.WriteLine("Exiting");
            }
            catch (Exception ex)
            {
                // An exception outside the per-client block, such as one from AcceptSocket, ends
                // the server loop.
                Console.WriteLine(ex.ToString());
            }
        }

        static void Main(string[] args)
        {
            socket();
        }
    }
}
