// Stand-in for the Unity engine's WWW and WWWForm: real HTTP through HttpClient. A form makes a
// POST (urlencoded, or multipart when it holds binary data); a file:/// URL reads the file. Like a
// device's hosts file, GAME_HOSTS ("name=127.0.0.1:port,...") sends a named host to this machine.
// As in Unity, a request is seen done only from the start of a frame after the one that made it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW
    {
        static readonly HttpClient client = new HttpClient();
        volatile bool done;
        string failure;
        byte[] body = new byte[0];
        Texture2D image;

        public WWW(string url) : this(url, null)
        {
        }

        public WWW(string url, WWWForm form)
        {
            Task.Run(async () =>
            {
                try
                {
                    await Fetch(MapHost(url), form);
                }
                catch (Exception e)
                {
                    failure = e.InnerException?.Message ?? e.Message;
                }
                EngineLoop.RunOnFrameLoop(() => done = true);
            });
        }

        public bool isDone
        {
            get { return done; }
        }

        public string error
        {
            get { return done ? failure : null; }
        }

        public byte[] bytes
        {
            get { return done ? body : new byte[0]; }
        }

        public string text
        {
            get { return done ? System.Text.Encoding.UTF8.GetString(body) : ""; }
        }

        public Texture2D texture
        {
            get { return image ?? (image = Texture2D.FromBytes(bytes)); }
        }

        /// <summary>Unity releases the request's native buffers here; the stand-in holds none.</summary>
        public void Dispose()
        {
        }

        async Task Fetch(string target, WWWForm form)
        {
            // As Unity reads it, a file: URL's path is what follows "file://", so "file:///" + an
            // absolute path is that local file.
            if (target.StartsWith("file:", StringComparison.OrdinalIgnoreCase))
            {
                body = File.ReadAllBytes(target.Substring("file://".Length));
                return;
            }
            Uri uri = new Uri(target);
            HttpResponseMessage response = form == null
                ? await client.GetAsync(uri)
                : await client.PostAsync(uri, form.Content());
            body = await response.Content.ReadAsByteArrayAsync();
            if (!response.IsSuccessStatusCode)
            {
                failure = (int)response.StatusCode + " " + response.ReasonPhrase;
            }
        }

        /// <summary>Sends a host named in GAME_HOSTS to the 127.0.0.1:port given for it.</summary>
        internal static string MapHost(string url)
        {
            string hosts = Environment.GetEnvironmentVariable("GAME_HOSTS");
            if (string.IsNullOrEmpty(hosts) || !Uri.TryCreate(url, UriKind.Absolute, out Uri uri) || uri.IsFile)
            {
                return url;
            }
            foreach (string entry in hosts.Split(','))
            {
                string[] pair = entry.Split('=');
                if (pair.Length == 2 && string.Equals(pair[0].Trim(), uri.Host, StringComparison.OrdinalIgnoreCase))
                {
                    UriBuilder mapped = new UriBuilder(uri) { Scheme = "http" };
                    string[] address = pair[1].Trim().Split(':');
                    mapped.Host = address[0];
                    mapped.Port = address.Length > 1 ? int.Parse(address[1]) : 80;
                    return mapped.Uri.ToString();
                }
            }
            return url;
        }
    }

    public sealed class WWWForm
    {
        readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        readonly List<(string field, byte[] contents, string fileName, string mimeType)> files = new List<(string, byte[], string, string)>();

        public void AddField(string fieldName, string value)
        {
            fields.Add(new KeyValuePair<string, string>(fieldName, value ?? ""));
        }

        public void AddField(string fieldName, int i)
        {
            AddField(fieldName, i.ToString());
        }

        public void AddBinaryData(string fieldName, byte[] contents, string fileName, string mimeType)
        {
            files.Add((fieldName, contents, fileName, mimeType));
        }

        internal HttpContent Content()
        {
            if (files.Count == 0)
            {
                return new FormUrlEncodedContent(fields);
            }
            MultipartFormDataContent multipart = new MultipartFormDataContent();
            foreach (KeyValuePair<string, string> field in fields)
            {
                multipart.Add(new StringContent(field.Value), field.Key);
            }
            foreach (var file in files)
            {
                ByteArrayContent part = new ByteArrayContent(file.contents);
                part.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue(file.mimeType);
                multipart.Add(part, file.field, file.fileName);
            }
            return multipart;
        }
    }
}
