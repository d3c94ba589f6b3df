// Stand-in for Aspose.Email (a paid library that is not served here): only the members that
// MBOX Compress calls. The MIME work is handed on to MimeKit. See README.md.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using MimeKit;

namespace Aspose.Email
{
    /// <summary>
    /// A mail message (an EML file or one message of an mbox).
    /// </summary>
    public class MailMessage : IDisposable
    {
        internal MimeMessage Message;

        internal MailMessage(MimeMessage message)
        {
            Message = message;
        }

        /// <summary>
        /// Loads an EML file; raw mbox text (a leading "From " line) is read as one mbox message.
        /// </summary>
        public static MailMessage Load(string path)
        {
            using (FileStream stream = File.OpenRead(path))
            {
                byte[] head = new byte[5];
                if (stream.Read(head, 0, 5) == 5 && Encoding.ASCII.GetString(head) == "From ")
                {
                    stream.Position = 0;
                    return new Storage.Mbox.MboxrdStorageReader(stream, true).ReadNextMessage();
                }
                stream.Position = 0;
                return new MailMessage(MimeMessage.Load(stream));
            }
        }

        public Mime.HeaderCollection Headers
        {
            get { return new Mime.HeaderCollection(Message.Headers); }
        }

        public string Body
        {
            get { return Message.TextBody ?? ""; }
        }

        public Encoding BodyEncoding { get; set; }

        public AttachmentCollection Attachments
        {
            get { return new AttachmentCollection(Message); }
        }

        public void Save(string path, SaveOptions options)
        {
            // The options argument is ignored here and the message is always written as MIME text
            // by MimeKit, whereas Aspose.Email applies the given save options.
            Message.WriteTo(path);
        }

        public void Save(string path, MsgSaveOptions options)
        {
            // This stub throws on every call, while Aspose.Email writes the message as an Outlook
            // MSG file.
            throw new NotSupportedException("The Aspose.Email stand-in cannot write Outlook MSG files.");
        }

        public void Dispose()
        {
            Message.Dispose();
        }
    }

    /// <summary>
    /// A file as attachment.
    /// </summary>
    public class Attachment
    {
        internal MimePart Part;

        public Attachment(string path)
        {
            Part = new MimePart(MimeTypes.GetMimeType(path))
            {
                Content = new MimeContent(new MemoryStream(File.ReadAllBytes(path))),
                ContentDisposition = new ContentDisposition(ContentDisposition.Attachment),
                ContentTransferEncoding = ContentEncoding.Base64,
                FileName = Path.GetFileName(path)
            };
        }
    }

    public class AttachmentCollection
    {
        private readonly MimeMessage message;

        internal AttachmentCollection(MimeMessage message)
        {
            this.message = message;
        }

        public int Count
        {
            get { return message.Attachments.Count(); }
        }

        /// <summary>
        /// Removes every attachment part from the message.
        /// </summary>
        public void Clear()
        {
            if (message.Body != null && message.Body.IsAttachment)
            {
                message.Body = new TextPart("plain") { Text = "" };
            }
            RemoveAttachments(message.Body as Multipart);
        }

        private static void RemoveAttachments(Multipart multipart)
        {
            if (multipart == null)
                return;
            for (int i = multipart.Count - 1; i >= 0; i--)
            {
                if (multipart[i].IsAttachment)
                    multipart.RemoveAt(i);
                else
                    RemoveAttachments(multipart[i] as Multipart);
            }
        }

        public void Add(Attachment attachment)
        {
            Multipart mixed = message.Body as Multipart;
            if (mixed == null || mixed.ContentType.MediaSubtype != "mixed")
            {
                mixed = new Multipart("mixed");
                if (message.Body != null)
                    mixed.Add(message.Body);
                message.Body = mixed;
            }
            mixed.Add(attachment.Part);
        }
    }

    public class SaveOptions
    {
        public static SaveOptions DefaultEml
        {
            get { return new SaveOptions(); }
        }
    }

    public enum MailMessageSaveType
    {
        OutlookMessageFormatUnicode
    }

    public class MsgSaveOptions
    {
        /// <summary>
        /// The save type is ignored in this stub, unlike Aspose.Email, which uses it to choose the
        /// MSG format.
        /// </summary>
        public MsgSaveOptions(MailMessageSaveType saveType)
        {
        }

        public bool PreserveOriginalDates { get; set; }
    }
}

namespace Aspose.Email.Mime
{
    /// <summary>
    /// The header fields of a message, in their order.
    /// </summary>
    public class HeaderCollection
    {
        private readonly MimeKit.HeaderList headers;

        internal HeaderCollection(MimeKit.HeaderList headers)
        {
            this.headers = headers;
        }

        public int Count
        {
            get { return headers.Count; }
        }

        public string GetKey(int index)
        {
            return headers[index].Field;
        }

        /// <summary>
        /// The raw (not decoded) values of every field of that name, unfolded.
        /// </summary>
        public string[] GetValues(string name)
        {
            return headers.Where(h => string.Equals(h.Field, name, StringComparison.OrdinalIgnoreCase))
                .Select(h => Encoding.UTF8.GetString(h.RawValue).Replace("\r\n", "").Replace("\n", "").Trim())
                .ToArray();
        }
    }
}

namespace Aspose.Email.Mapi
{
    public enum MapiMessageFlags
    {
        MSGFLAG_NRN_PENDING
    }

    public class MapiConversionOptions
    {
        public static MapiConversionOptions UnicodeFormat
        {
            get { return new MapiConversionOptions(); }
        }
    }

    /// <summary>
    /// A message seen as its text body and its attachments.
    /// </summary>
    public class MapiMessage
    {
        public string Body { get; private set; }

        public List<MapiAttachment> Attachments { get; private set; }

        public static MapiMessage FromMailMessage(MailMessage message)
        {
            return FromMailMessage(message, MapiConversionOptions.UnicodeFormat);
        }

        public static MapiMessage FromMailMessage(MailMessage message, MapiConversionOptions options)
        {
            MapiMessage mapiMessage = new MapiMessage();
            mapiMessage.Body = message.Message.TextBody ?? message.Message.HtmlBody ?? "";
            mapiMessage.Attachments = message.Message.Attachments.Select(a => new MapiAttachment(a)).ToList();
            return mapiMessage;
        }

        public void SetMessageFlags(MapiMessageFlags flags)
        {
            // Throws on every call in this stub, whereas Aspose.Email sets the given flags on the
            // message.
            throw new NotSupportedException("The Aspose.Email stand-in cannot set MAPI flags.");
        }
    }

    public class MapiAttachment
    {
        private readonly MimeEntity entity;

        internal MapiAttachment(MimeEntity entity)
        {
            this.entity = entity;
            LongFileName = entity.ContentDisposition == null ? null : entity.ContentDisposition.FileName;
            DisplayName = entity.ContentType.Name;
            MimePart part = entity as MimePart;
            FileName = part == null ? null : part.FileName;
        }

        public string LongFileName { get; private set; }

        public string DisplayName { get; private set; }

        public string FileName { get; private set; }

        /// <summary>
        /// Writes the decoded content.
        /// </summary>
        public void Save(string path)
        {
            using (FileStream stream = File.Create(path))
            {
                MimePart part = entity as MimePart;
                if (part != null)
                    part.Content.DecodeTo(stream);
                else
                    ((MessagePart)entity).Message.WriteTo(stream);
            }
        }
    }
}

namespace Aspose.Email.Storage.Pst
{
    public class PersonalStorage
    {
    }

    public class FolderInfo
    {
        public string AddMessage(Mapi.MapiMessage message)
        {
            // Throws on every call in this stub, while Aspose.Email adds the message to the PST
            // folder and returns its entry ID.
            throw new NotSupportedException("The Aspose.Email stand-in cannot write PST files.");
        }
    }
}

namespace Aspose.Email.Clients.Exchange
{
    public class ExchangeMailboxInfo
    {
    }

    public class ExchangeFolderInfo
    {
    }
}

namespace Aspose.Email.Clients.Exchange.WebService
{
    public interface IEWSClient
    {
    }
}

namespace Aspose.Email.Clients.Imap
{
    public class ImapClient
    {
    }
}

namespace Aspose.Email.PersonalInfo
{
    public class Contact
    {
    }
}
