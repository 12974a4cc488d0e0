// Replacement for the automation server (not the real server): only the routes the add-in calls.
using System;
using System.Collections.Generic;
using System.Net.Http.Headers;
using System.Text;

namespace AutomationServer
{
    /// <summary>One part of a multipart/form-data body: its headers, form name and bytes.</summary>
    public class Part
    {
        public Dictionary<string, string> Headers { get; } = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        public string Name { get; set; }
        public byte[] Data { get; set; }

        public string Header(string name) => Headers.TryGetValue(name, out string v) ? v : null;
        public string Text => Encoding.UTF8.GetString(Data);

        /// <summary>Splits a multipart/form-data body at its boundary.</summary>
        public static List<Part> Parse(string contentType, byte[] body)
        {
            var parameters = MediaTypeHeaderValue.Parse(contentType).Parameters;
            string boundary = null;
            foreach (var p in parameters) if (p.Name.Equals("boundary", StringComparison.OrdinalIgnoreCase)) boundary = p.Value.Trim('"');
            if (boundary == null) throw new ApiError(400, "multipart boundary missing");
            byte[] delimiter = Encoding.ASCII.GetBytes("--" + boundary);
            var parts = new List<Part>();
            int pos = IndexOf(body, delimiter, 0);
            while (pos >= 0)
            {
                int start = pos + delimiter.Length;
                if (start + 1 < body.Length && body[start] == '-' && body[start + 1] == '-') break;
                start += 2; // CRLF after the delimiter
                int next = IndexOf(body, delimiter, start);
                if (next < 0) break;
                int headerEnd = IndexOf(body, Encoding.ASCII.GetBytes("\r\n\r\n"), start);
                var part = new Part();
                // Part headers come as the client's HttpClient writes them: ISO-8859-1, one byte a
                // character (a character it cannot write, e.g. Chinese, is sent as '?').
                foreach (var line in Encoding.GetEncoding(28591).GetString(body, start, headerEnd - start).Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries))
                {
                    int colon = line.IndexOf(':');
                    if (colon > 0) part.Headers[line.Substring(0, colon).Trim()] = line.Substring(colon + 1).Trim();
                }
                var disposition = part.Header("Content-Disposition");
                if (disposition != null) part.Name = ContentDispositionHeaderValue.Parse(disposition).Name?.Trim('"');
                int dataStart = headerEnd + 4, dataEnd = next - 2; // CRLF before the next delimiter
                part.Data = new byte[Math.Max(0, dataEnd - dataStart)];
                Array.Copy(body, dataStart, part.Data, 0, part.Data.Length);
                parts.Add(part);
                pos = next;
            }
            return parts;
        }

        private static int IndexOf(byte[] data, byte[] pattern, int from)
        {
            for (int i = from; i <= data.Length - pattern.Length; i++)
            {
                int j = 0;
                while (j < pattern.Length && data[i + j] == pattern[j]) j++;
                if (j == pattern.Length) return i;
            }
            return -1;
        }
    }
}
