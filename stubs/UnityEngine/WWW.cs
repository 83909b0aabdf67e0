// Stand-in for Unity's WWW: loads file:// URLs at once and http(s) URLs on the loopback host on a
// background task; `yield return www` waits until it is done. Images are decoded with StbImageSharp.
using System;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using StbImageSharp;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        static readonly HttpClient client = new HttpClient();

        Task<byte[]> load;
        string m_error;

        public string url { get; private set; }

        public WWW(string url)
        {
            this.url = url;
            load = Start(url);
        }

        Task<byte[]> Start(string url)
        {
            Uri uri;
            if (!Uri.TryCreate(url, UriKind.Absolute, out uri)) return Fail(url + " is not a valid URL");
            if (uri.IsFile)
            {
                try { return Task.FromResult(File.ReadAllBytes(uri.LocalPath)); }
                catch (Exception e) { return Fail("Cannot open file: " + e.Message); }
            }
            if (uri.Scheme != "http" && uri.Scheme != "https") return Fail("Unsupported protocol");
            // Any http or https host other than the loopback host fails here with an error and
            // empty bytes in this stub, unlike Unity's WWW, which connects to remote hosts.
            if (!uri.IsLoopback) return Fail("Cannot connect to destination host");
            return Task.Run(async () =>
            {
                try
                {
                    using (var response = await client.GetAsync(uri))
                    {
                        if (!response.IsSuccessStatusCode) m_error = (int)response.StatusCode + " " + response.ReasonPhrase;
                        return await response.Content.ReadAsByteArrayAsync();
                    }
                }
                catch (Exception e)
                {
                    m_error = e.Message;
                    return new byte[0];
                }
            });
        }

        Task<byte[]> Fail(string message)
        {
            m_error = message;
            return Task.FromResult(new byte[0]);
        }

        // Drops the downloaded data.
        public void Dispose() { load = Task.FromResult(new byte[0]); }

        public bool isDone { get { return load.IsCompleted; } }
        public override bool keepWaiting { get { return !isDone; } }
        public string error { get { return isDone ? m_error : null; } }
        public byte[] bytes { get { return isDone ? load.Result : new byte[0]; } }
        public string text { get { return Encoding.UTF8.GetString(bytes); } }

        // Decodes the PNG or JPG into the texture, rows bottom first; data that is no image gives
        // an 8x8 red texture, as Unity's question mark.
        public void LoadImageIntoTexture(Texture2D tex)
        {
            ImageResult image = null;
            try { image = ImageResult.FromMemory(bytes, ColorComponents.RedGreenBlueAlpha); }
            catch (Exception) { }
            if (image == null)
            {
                var red = new byte[8 * 8 * 4];
                for (int i = 0; i < red.Length; i += 4) { red[i] = 255; red[i + 3] = 255; }
                tex.SetData(8, 8, red);
                return;
            }
            int row = image.Width * 4;
            var rgba = new byte[row * image.Height];
            for (int y = 0; y < image.Height; y++) Buffer.BlockCopy(image.Data, y * row, rgba, (image.Height - 1 - y) * row, row);
            tex.SetData(image.Width, image.Height, rgba);
        }
    }
}
