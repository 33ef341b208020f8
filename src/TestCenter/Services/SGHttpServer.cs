/*
 * Serves a minimal HTTP endpoint on a TcpListener that is already started. listen blocks on the
 * calling thread and takes one client at a time. Handle reads header lines up to the blank line,
 * then reads exactly Content-Length bytes of body and hands the body as a UTF-8 string to
 * UniytUIAutoService.Ins. It writes that service's answer back with status 200, and the connection
 * closes afterwards. A failure with one client is only logged as a warning; an exception from
 * AcceptTcpClient ends listen.
 */
using System;
using System.IO;
using System.Net.Sockets;
using System.Text;
using UnityEngine;

namespace TestCenter.Services
{
    /// <summary>
    /// 自动化服务: 在已启动的监听上逐个处理 HTTP 请求; 请求体是 RequestData 的 JSON, 返回 ResponseData 的 JSON
    /// </summary>
    public class SGHttpServer
    {
        private TcpListener listener;

        public SGHttpServer(TcpListener listener)
        {
            this.listener = listener;
        }

        public void listen()
        {
            // Requests are served strictly one after another, so a slow request delays the next
            // accept.
            while (true)
            {
                TcpClient client;
                try
                {
                    client = listener.AcceptTcpClient();
                }
                catch (Exception)
                {
                    // 监听已停止
                    return;
                }
                try
                {
                    // Disposing the client closes the connection after each reply, which matches
                    // the Connection: close header.
                    using (client)
                    {
                        Handle(client.GetStream());
                    }
                }
                catch (Exception e)
                {
                    Debug.LogWarning(e);
                }
            }
        }

        private void Handle(NetworkStream stream)
        {
            int contentLength = 0;
            string line;
            // Headers end at the first empty line. Only Content-Length is used, matched
            // case-insensitively, and a missing header leaves the body length at 0.
            while ((line = ReadLine(stream)).Length > 0)
            {
                if (line.StartsWith("Content-Length:", StringComparison.OrdinalIgnoreCase))
                {
                    // Substring(15) skips the 15 characters of "Content-Length:". A non-numeric
                    // value throws FormatException, which listen logs before it moves on.
                    contentLength = Convert.ToInt32(line.Substring(15).Trim());
                }
            }
            byte[] body = new byte[contentLength];
            // Read may return fewer bytes than asked for, so the loop continues until the whole
            // body is in. A return of 0 means the peer closed early.
            for (int read = 0; read < contentLength;)
            {
                int n = stream.Read(body, read, contentLength - read);
                if (n == 0)
                {
                    throw new EndOfStreamException();
                }
                read += n;
            }

            string taskId = UniytUIAutoService.Ins.AddRPCRequest(Encoding.UTF8.GetString(body));
            byte[] answer = Encoding.UTF8.GetBytes(UniytUIAutoService.Ins.GetRPCResponse(taskId));
            // Content-Length is the UTF-8 byte count of the answer, not its character count. For
            // example, an answer of "é" is sent with Content-Length: 2.
            byte[] head = Encoding.ASCII.GetBytes(string.Format("HTTP/1.1 200 OK\r\nContent-Type: application/json; charset=utf-8\r\nContent-Length: {0}\r\nConnection: close\r\n\r\n", answer.Length));
            stream.Write(head, 0, head.Length);
            stream.Write(answer, 0, answer.Length);
        }

        private static string ReadLine(NetworkStream stream)
        {
            StringBuilder sb = new StringBuilder();
            int b;
            // Reads byte by byte and drops every \r, so both CRLF and bare LF endings work. Each
            // byte becomes one char, which is correct for ASCII header text only. End of stream
            // before \n throws.
            while ((b = stream.ReadByte()) != '\n')
            {
                if (b < 0)
                {
                    throw new EndOfStreamException();
                }
                if (b != '\r')
                {
                    sb.Append((char)b);
                }
            }
            return sb.ToString();
        }
    }
}
