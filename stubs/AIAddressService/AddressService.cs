/*
 * Stand-in of the address-recognition web service (the "Smart Address Parsing" server of FensaTo's
 * AIUtils), which is not part of this suite. A plain HTTP server on this machine:
 *   POST <prefix>match-address  multipart form, part "file": the page as HOCR-like markup
 *        (<line ...><word l t r b>text</word>...</line>, as AIValidator builds it).
 *   Answers {"automatic_address_recognition":{"document":{"children":[lines]}}}, each line holding
 *   its words with x, y, width, height and wconfidence.value "sender_<n>" / "recipient_<n>".
 * The recognition is a plain rule, not the real model: the first line is the sender when it holds a
 * postal code (4 or 5 digits); the recipient is the following block of up to six lines that has a
 * postal code in its last or second-to-last line. Words of no address are left out.
 * Start: mono AIAddressService.exe [port]   (default 8765, the FensaTo setting AIServerAddress)
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;

namespace AIAddressService
{
    public class AddressService : IDisposable
    {
        private readonly HttpListener Listener = new HttpListener();

        public AddressService(string Prefix)
        {
            Listener.Prefixes.Add(Prefix);
        }

        public static void Main(string[] Args)
        {
            string Prefix = "http://localhost:" + (Args.Length > 0 ? Args[0] : "8765") + "/";
            using (var Service = new AddressService(Prefix))
            {
                Service.Start();
                Console.WriteLine("Address recognition stand-in listening on " + Prefix);
                Thread.Sleep(Timeout.Infinite);
            }
        }

        public void Start()
        {
            Listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public void Dispose()
        {
            Listener.Close();
        }

        private void Serve()
        {
            while (Listener.IsListening)
            {
                HttpListenerContext Context;
                try { Context = Listener.GetContext(); }
                catch (Exception) { return; }
                try
                {
                    string Reply = null;
                    if (Context.Request.HttpMethod == "POST" && Context.Request.Url.AbsolutePath.EndsWith("/match-address"))
                    {
                        string Body = new StreamReader(Context.Request.InputStream, Encoding.UTF8).ReadToEnd();
                        Reply = Recognize(Body);
                    }
                    Context.Response.StatusCode = Reply == null ? 404 : 200;
                    byte[] Bytes = Encoding.UTF8.GetBytes(Reply ?? "");
                    Context.Response.ContentType = "application/json";
                    Context.Response.OutputStream.Write(Bytes, 0, Bytes.Length);
                }
                finally
                {
                    Context.Response.Close();
                }
            }
        }

        private class Word { public string Text; public int L, T, R, B; }

        public static string Recognize(string Page)
        {
            var Lines = new List<List<Word>>();
            foreach (Match Line in Regex.Matches(Page, @"<line\b[^>]*>(.*?)</line>", RegexOptions.Singleline))
            {
                var Words = Regex.Matches(Line.Groups[1].Value, @"<word\b([^>]*)>(.*?)</word>", RegexOptions.Singleline).Cast<Match>()
                    .Select(W => new Word { Text = WebUtility.HtmlDecode(W.Groups[2].Value), L = Attr(W, "l"), T = Attr(W, "t"), R = Attr(W, "r"), B = Attr(W, "b") })
                    .Where(W => W.Text.Trim().Length > 0).ToList();
                if (Words.Count > 0) Lines.Add(Words);
            }

            var Children = new List<string>();
            int First = 0;
            if (Lines.Count > 1 && HasPostalCode(Lines[0]))
            {
                Children.Add(LineJson(Lines[0], "sender_90"));
                First = 1;
            }
            for (int Start = First; Start < Lines.Count; Start++)
            {
                int End = Enumerable.Range(Start, Math.Min(6, Lines.Count - Start)).LastOrDefault(I => HasPostalCode(Lines[I]) || (I > Start && HasPostalCode(Lines[I - 1])));
                if (End > Start)
                {
                    for (int I = Start; I <= End; I++) Children.Add(LineJson(Lines[I], "recipient_90"));
                    break;
                }
            }
            return "{\"automatic_address_recognition\":{\"document\":{\"children\":[" + string.Join(",", Children) + "]}}}";
        }

        private static bool HasPostalCode(List<Word> Line) => Line.Any(W => Regex.IsMatch(W.Text, @"^\d{4,5}$"));

        private static int Attr(Match Word, string Name)
        {
            Match M = Regex.Match(Word.Groups[1].Value, "\\b" + Name + "=\"(-?\\d+)\"");
            return M.Success ? int.Parse(M.Groups[1].Value) : 0;
        }

        private static string LineJson(List<Word> Line, string Confidence)
        {
            return "{\"children\":[" + string.Join(",", Line.Select(W =>
                "{\"text\":\"" + Escape(W.Text) + "\",\"x\":" + W.L + ",\"y\":" + W.T + ",\"width\":" + (W.R - W.L) + ",\"height\":" + (W.B - W.T) +
                ",\"wconfidence\":{\"value\":\"" + Confidence + "\"}}")) + "]}";
        }

        private static string Escape(string Text) => Text.Replace("\\", "\\\\").Replace("\"", "\\\"");
    }
}
