// Stand-in for MailBee.NET (not served here): only the members that MBOX Compress calls.
// The MIME work is handed on to MimeKit. See README.md.
using System;
using System.Linq;
using MimeKit;

namespace MailBee.Mime
{
    public class MailMessage
    {
        private MimeMessage message;

        public void LoadMessage(string path)
        {
            message = MimeMessage.Load(path);
        }

        public HeaderCollection Headers
        {
            get { return new HeaderCollection(message.Headers); }
        }

        public void SaveMessage(string path)
        {
            message.WriteTo(path);
        }
    }

    public class HeaderCollection
    {
        private readonly HeaderList headers;

        internal HeaderCollection(HeaderList headers)
        {
            this.headers = headers;
        }

        /// <summary>
        /// Drops the custom (X-) header fields.
        /// </summary>
        public void RemoveCustomHeaders()
        {
            foreach (Header header in headers.Where(h => h.Field.StartsWith("X-", StringComparison.OrdinalIgnoreCase)).ToList())
            {
                headers.Remove(header);
            }
        }
    }
}
