// Stand-in for the Unity engine: WWW and WWWForm (local files, jar:file:// archives, http(s) for real).
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
    }

    public class WWW : CustomYieldInstruction
    {
        static readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(15) };

        volatile bool done;
        byte[] data;
        string failure;

        public string url { get; private set; }

        public WWW(string url) : this(url, (WWWForm)null) { }

        /// <summary>
        /// URLs that are not http or https are read synchronously, so the object is already done
        /// when the constructor returns. Unity's WWW carries out every request asynchronously.
        /// </summary>
        public WWW(string url, WWWForm form)
        {
            this.url = url;
            if (url.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || url.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
            {
                Task.Run(() => Fetch(form));
                return;
            }
            try
            {
                data = ReadLocal(url);
            }
            catch (Exception e)
            {
                failure = "Couldn't open file " + url + ": " + e.Message;
            }
            done = true;
        }

        public bool isDone { get { return done; } }
        public string error { get { return done ? failure : null; } }
        public string text
        {
            get
            {
                var b = done && data != null ? data : new byte[0];
                var skip = b.Length >= 3 && b[0] == 0xEF && b[1] == 0xBB && b[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(b, skip, b.Length - skip);
            }
        }

        public override bool keepWaiting { get { return !done; } }

        async Task Fetch(WWWForm form)
        {
            try
            {
                using (var response = form == null
                    ? await http.GetAsync(url)
                    : await http.PostAsync(url, new FormUrlEncodedContent(form.fields)))
                {
                    data = await response.Content.ReadAsByteArrayAsync();
                    if (!response.IsSuccessStatusCode) failure = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            }
            catch (Exception e)
            {
                failure = (e.InnerException ?? e).Message;
                if (string.IsNullOrEmpty(failure)) failure = "Cannot connect to destination host";
            }
            done = true;
        }

        static byte[] ReadLocal(string url)
        {
            if (url.StartsWith("jar:file://", StringComparison.OrdinalIgnoreCase))
            {
                var rest = url.Substring("jar:file://".Length);
                var bang = rest.IndexOf('!');
                if (bang < 0) throw new FileNotFoundException("no '!' in " + url);
                using (var zip = ZipFile.OpenRead(rest.Substring(0, bang)))
                {
                    var entry = zip.GetEntry(rest.Substring(bang + 1).TrimStart('/')) ?? throw new FileNotFoundException("no entry in archive");
                    using (var stream = entry.Open())
                    {
                        var buffer = new MemoryStream();
                        stream.CopyTo(buffer);
                        return buffer.ToArray();
                    }
                }
            }
            if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase)) url = new Uri(url).LocalPath;
            return File.ReadAllBytes(url);
        }
    }
}
