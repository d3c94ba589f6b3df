// Stand-in for the mbox reader and writer of Aspose.Email (a paid library that is not served
// here): only the members that MBOX Compress calls. See README.md.
using System;
using System.IO;
using System.Linq;
using System.Text;
using MimeKit;

namespace Aspose.Email.Storage.Mbox
{
    /// <summary>
    /// Reads the messages of an mbox stream one by one. It reads line by line, so that after each
    /// message the stream stands at the start of the next "From " line (or at the end).
    /// </summary>
    public class MboxrdStorageReader : IDisposable
    {
        private readonly Stream stream;
        private readonly bool leaveOpen;

        public MboxrdStorageReader(Stream stream, bool leaveOpen)
        {
            this.stream = stream;
            this.leaveOpen = leaveOpen;
        }

        /// <summary>
        /// The next message, or null at the end.
        /// </summary>
        public MailMessage ReadNextMessage()
        {
            byte[] line;
            do
            {
                line = ReadLine();
                if (line == null)
                    return null;
            }
            while (!IsFromLine(line, 0));

            MemoryStream message = new MemoryStream();
            long lineStart = stream.Position;
            while ((line = ReadLine()) != null)
            {
                if (IsFromLine(line, 0))
                {
                    stream.Position = lineStart;
                    break;
                }
                int skip = line[0] == '>' && IsQuotedFromLine(line) ? 1 : 0;
                message.Write(line, skip, line.Length - skip);
                lineStart = stream.Position;
            }
            byte[] data = message.ToArray();
            int length = data.Length;
            if (length >= 2 && data[length - 1] == '\n' && data[length - 2] == '\n')
                length--;
            else if (length >= 4 && data[length - 1] == '\n' && data[length - 3] == '\n' && data[length - 2] == '\r')
                length -= 2;
            return new MailMessage(MimeMessage.Load(new MemoryStream(data, 0, length)));
        }

        /// <summary>
        /// The number of messages in the stream; the position stays where it is.
        /// </summary>
        public int GetTotalItemsCount()
        {
            long position = stream.Position;
            stream.Position = 0;
            int count = 0;
            byte[] line;
            while ((line = ReadLine()) != null)
            {
                if (IsFromLine(line, 0))
                    count++;
            }
            stream.Position = position;
            return count;
        }

        private byte[] ReadLine()
        {
            return ReadLine(stream);
        }

        internal static byte[] ReadLine(Stream stream)
        {
            MemoryStream line = new MemoryStream();
            int b;
            while ((b = stream.ReadByte()) != -1)
            {
                line.WriteByte((byte)b);
                if (b == '\n')
                    break;
            }
            return line.Length == 0 ? null : line.ToArray();
        }

        internal static bool IsFromLine(byte[] line, int start)
        {
            return line.Length >= start + 5 && Encoding.ASCII.GetString(line, start, 5) == "From ";
        }

        /// <summary>
        /// A "From " line behind any number of '>' (zero or more).
        /// </summary>
        internal static bool IsQuotedFromLine(byte[] line)
        {
            return IsFromLine(line, line.TakeWhile(b => b == '>').Count());
        }

        public void Dispose()
        {
            if (!leaveOpen)
                stream.Close();
        }
    }

    /// <summary>
    /// Appends messages to an mbox file, each written straight to the stream.
    /// </summary>
    public class MboxrdStorageWriter : IDisposable
    {
        private readonly Stream stream;
        private readonly bool leaveOpen;

        public MboxrdStorageWriter(string path, bool leaveOpen)
            : this(new FileStream(path, FileMode.Create, FileAccess.Write), false)
        {
        }

        public MboxrdStorageWriter(Stream stream, bool leaveOpen)
        {
            this.stream = stream;
            this.leaveOpen = leaveOpen;
        }

        /// <summary>
        /// Writes a "From " line, the message with its "From " lines escaped (mboxrd), and a blank line.
        /// </summary>
        public void WriteMessage(MailMessage message)
        {
            MimeMessage mimeMessage = message.Message;
            MailboxAddress sender = mimeMessage.From.Mailboxes.FirstOrDefault();
            DateTimeOffset date = mimeMessage.Date == DateTimeOffset.MinValue ? DateTimeOffset.Now : mimeMessage.Date;
            StringBuilder text = new StringBuilder();
            text.Append("From ").Append(sender == null ? "MAILER-DAEMON" : sender.Address).Append(' ')
                .Append(date.ToString("ddd MMM dd HH:mm:ss yyyy", System.Globalization.CultureInfo.InvariantCulture)).Append('\n');
            byte[] head = Encoding.ASCII.GetBytes(text.ToString());
            stream.Write(head, 0, head.Length);

            MemoryStream raw = new MemoryStream();
            mimeMessage.WriteTo(raw);
            raw.Position = 0;
            byte[] line;
            byte[] last = null;
            while ((line = MboxrdStorageReader.ReadLine(raw)) != null)
            {
                if (MboxrdStorageReader.IsQuotedFromLine(line))
                    stream.WriteByte((byte)'>');
                stream.Write(line, 0, line.Length);
                last = line;
            }
            if (last != null && last[last.Length - 1] != '\n')
                stream.WriteByte((byte)'\n');
            stream.WriteByte((byte)'\n');
            stream.Flush();
        }

        public void Dispose()
        {
            if (!leaveOpen)
                stream.Close();
        }
    }
}
