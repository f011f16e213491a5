using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace BrewerUI
{
    /// <summary>
    /// Sends another HttpContent in chunks of the given size and reports the bytes sent so far and
    /// the total after each chunk.
    /// </summary>
    public class ProgressableStreamContent : HttpContent
    {
        private readonly HttpContent Content;
        private readonly int BufferSize;
        private readonly Action<long, long> Progress;

        public ProgressableStreamContent(HttpContent Content, int BufferSize, Action<long, long> Progress)
        {
            this.Content = Content;
            this.BufferSize = BufferSize;
            this.Progress = Progress;
            foreach (var Header in Content.Headers)
            {
                Headers.TryAddWithoutValidation(Header.Key, Header.Value);
            }
        }

        protected override async Task SerializeToStreamAsync(Stream Stream, TransportContext Context)
        {
            byte[] Buffer = new byte[BufferSize];
            using (Stream Source = await Content.ReadAsStreamAsync())
            {
                long Total = Source.CanSeek ? Source.Length : -1;
                long Sent = 0;
                int Read;
                while ((Read = await Source.ReadAsync(Buffer, 0, Buffer.Length)) > 0)
                {
                    await Stream.WriteAsync(Buffer, 0, Read);
                    Sent += Read;
                    Progress?.Invoke(Sent, Total);
                }
            }
        }

        protected override bool TryComputeLength(out long Length)
        {
            Length = Content.Headers.ContentLength ?? -1;
            return Length >= 0;
        }

        protected override void Dispose(bool Disposing)
        {
            if (Disposing)
                Content.Dispose();
            base.Dispose(Disposing);
        }
    }
}
