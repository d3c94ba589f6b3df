/*
 * Drives the whole wizard, end to end, for each conversion mode on mbox files written to new
 * temporary folders, then checks what lands in the destination: the converted mbox files, the
 * saved attachments and the debug log. Each test builds its mailboxes with Mail and walks steps 1
 * to 3 through Wizard.ToOptions. It then picks a mode radio button and runs it through Wizard.Run,
 * which answers message boxes with OK and waits until the window's export thread field is cleared.
 * The last two tests check the demo caps on output and stopping a run that is still working.
 */
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using PSTConverterWizard;
using Xunit;

namespace MBOXCompress.Tests
{
    public class ConversionTests
    {
        /// <summary>
        /// Every byte value 0 to 255 followed by 30 bytes of 255, 286 bytes in all, so the base64
        /// round trip into A_1.bin is tested on every value and on a trailing run.
        /// </summary>
        private static readonly byte[] Binary = Enumerable.Range(0, 256).Select(i => (byte)i).Concat(Enumerable.Repeat((byte)255, 30)).ToArray();
        private static readonly byte[] Text = Encoding.ASCII.GetBytes("an attached text\n");

        [Fact]
        public void ExtractAttachmentsSavesTheirBytesAndWritesEachSourceWithoutThem()
        {
            string source = Wizard.NewFolder(), destination = Wizard.NewFolder();
            // A carries two attachments, B carries one, and C has only X- headers and no
            // attachments, so three messages go into this file.
            string inbox = Mail.Mbox(source, "inbox.mbox", Mail.Message("A", "", Binary, Text), Mail.Message("B", "", new byte[] { 0, 1, 2, 250 }),
                Mail.Message("C", "X-Mailer: Test\nX-Custom: 1\n"));
            Directory.CreateDirectory(Path.Combine(source, "sub"));
            // The subject "../E" checks that the attachment still lands as E_1.bin inside the
            // Attachments folder rather than above it.
            string second = Mail.Mbox(Path.Combine(source, "sub"), "second.mbox", Mail.Message("D", ""), Mail.Message("../E", "", Text));
            using (MainWindow window = new MainWindow())
            {
                // Both files are named, so ToOptions leaves the source node itself unticked and
                // ticks only these two.
                Wizard.ToOptions(window, source, inbox, second);
                var texts = Wizard.Run(window, destination, "radioButtonExtractAttachments");

                // Both sides are sorted because only the set of subjects across the converted
                // files is checked, not which file holds which subject or in what order.
                Assert.Equal(new[] { "A", "B", "C", "D", "../E" }.OrderBy(s => s), Mail.Subjects(destination, "Converted_*.mbox").OrderBy(s => s));
                // One Converted_ file is expected for each ticked source mbox, so two here.
                Assert.Equal(2, Directory.GetFiles(destination, "Converted_*.mbox").Length);
                // The word matches the lowercase Content-Disposition value. Mail.Line spells
                // "Attachment" with a capital A, and Contains is case-sensitive, so the kept body
                // line does not trip this check.
                Assert.DoesNotContain(Directory.GetFiles(destination, "Converted_*.mbox"), f => File.ReadAllText(f).Contains("attachment"));
                // Attachment files are named after the subject and their place in the message, so
                // A's two parts become A_1.bin and A_2.bin.
                Assert.Equal(Binary, File.ReadAllBytes(Path.Combine(destination, "Attachments", "A_1.bin")));
                Assert.Equal(Text, File.ReadAllBytes(Path.Combine(destination, "Attachments", "A_2.bin")));
                Assert.Equal(new byte[] { 0, 1, 2, 250 }, File.ReadAllBytes(Path.Combine(destination, "Attachments", "B_1.bin")));
                Assert.Equal(Text, File.ReadAllBytes(Path.Combine(destination, "Attachments", "E_1.bin")));
                string log = File.ReadAllText(Path.Combine(destination, "Debuging_Log.txt"));
                Assert.Contains(StringStore.Instance.Get(1079), log);
                Assert.Contains(StringStore.Instance.Get(1278), log);
                // The log names each processed file by its full path.
                Assert.Contains("Path of Folder: " + inbox, log);
                Assert.Contains("Path of Folder: " + second, log);
                // Only inbox.mbox holds three messages (A, B and C); second.mbox holds two.
                Assert.Contains("Total Messages: 3", log);
                // At least one message box shown during the run must name the destination folder.
                Assert.Contains(texts, t => t.Contains(destination));
                // After the run the export button's text and the Back button's state are expected
                // to be back to their idle forms.
                Assert.Equal(StringStore.Instance.Get(419), Wizard.Get<Button>(window, "buttonExport").Text);
                Assert.True(Wizard.Get<Button>(window, "buttonBack").Enabled);
            }
        }

        [Fact]
        public void RemoveAttachmentsKeepsEachMessageWholeAndInItsPlace()
        {
            string source = Wizard.NewFolder(), destination = Wizard.NewFolder();
            // Attachments sit on the first and last messages and not the middle one, so a removal
            // that shifts or merges neighbours would show.
            string mbox = Mail.Mbox(source, "inbox.mbox", Mail.Message("First", "", Text), Mail.Message("Second", ""), Mail.Message("Third", "", Binary));
            using (MainWindow window = new MainWindow())
            {
                Wizard.ToOptions(window, mbox);
                Wizard.Run(window, destination, "radioButtonRemoveAttachments");

                string output = File.ReadAllText(Directory.GetFiles(destination, "Converted_*.mbox").Single());
                // Mail.Mbox starts the file with "From " and no newline before it, and the "From:"
                // header has a colon, so a file of three messages splits into exactly three
                // pieces.
                string[] messages = output.Split(new[] { "\nFrom " }, System.StringSplitOptions.None);
                Assert.Equal(new[] { "First", "Second", "Third" }, Mail.Subjects(destination, "Converted_*.mbox"));
                Assert.Equal(3, messages.Length);
                foreach (var pair in messages.Zip(new[] { "First", "Second", "Third" }, (m, s) => new { m, s }))
                {
                    // The body text and Mail.Line must both survive, in that order, inside the
                    // message that carries the matching subject.
                    Assert.Contains("Body of " + pair.s + "\n" + Mail.Line, pair.m);
                    // Exactly one "Body of " per piece means no two messages were merged and none
                    // was repeated.
                    Assert.Equal(1, pair.m.Split(new[] { "Body of " }, System.StringSplitOptions.None).Length - 1);
                }
                Assert.DoesNotContain("attachment", output);
                // Removing attachments must not save them, so no Attachments folder may appear.
                Assert.False(Directory.Exists(Path.Combine(destination, "Attachments")));
            }
        }

        [Fact]
        public void RemoveCustomHeadersDropsOnlyTheXHeaders()
        {
            string source = Wizard.NewFolder(), destination = Wizard.NewFolder();
            string reference = Path.Combine(source, "ref.txt");
            File.WriteAllBytes(reference, Text);
            // Plain mixes X- headers with an ordinary Reply-To header and an attachment. Ref
            // points, through a Comments header, at ref.txt, a real file created above.
            string mbox = Mail.Mbox(source, "inbox.mbox", Mail.Message("Plain", "X-Mailer: Test\nX-Custom: 1\nReply-To: carol@example.com\n", Text), Mail.Message("Other", ""),
                Mail.Message("Ref", "Comments: Attachment Converted: \"" + reference + "\"\n"));
            using (MainWindow window = new MainWindow())
            {
                Wizard.ToOptions(window, mbox);
                Wizard.Run(window, destination, "radioButtonRemoveCustomHeaders");

                string output = File.ReadAllText(Directory.GetFiles(destination, "Converted_*.mbox").Single());
                // A header line that starts with X- would follow a newline, so this checks that
                // all of them are gone.
                Assert.DoesNotContain("\nX-", output);
                // Headers outside the X- family must stay untouched.
                Assert.Contains("Reply-To: carol@example.com", output);
                Assert.Contains("Body of Plain", output);
                Assert.Contains("Body of Other", output);
                // This mode keeps attachments, so Plain's part and its file name remain.
                Assert.Contains("filename=\"Plain_1.bin\"", output);
                // Everything from Ref's subject onwards is checked, so the body line and the file
                // name have to survive within that message.
                string withReference = output.Substring(output.IndexOf("Subject: Ref"));
                Assert.Contains("caf\u00e9 au lait.", withReference);
                Assert.Contains("ref.txt", withReference);
                Assert.Contains(StringStore.Instance.Get(1424), File.ReadAllText(Path.Combine(destination, "Debuging_Log.txt")));
            }
        }

        [Fact]
        public void AnErrorInAFileIsReportedAndItsOutputClosed()
        {
            string source = Wizard.NewFolder(), destination = Wizard.NewFolder();
            // Mail.Mbox puts its From separator in front of every item, so each raw "damaged line"
            // becomes an entry with no headers, sitting between First and Last.
            string mbox = Mail.Mbox(source, "damaged.mbox", Mail.Message("First", ""), "damaged line\n", "damaged line\n", Mail.Message("Last", ""));
            using (MainWindow window = new MainWindow())
            {
                Wizard.ToOptions(window, mbox);
                var texts = Wizard.Run(window, destination, "radioButtonRemoveAttachments");

                // The error must be reported in a message box that names the damaged file.
                Assert.Contains(texts, t => t.Contains(mbox));
                // Opening with FileShare.None throws while any other handle is still open, so
                // getting through this using block shows the output file was closed after the
                // error.
                using (File.Open(Directory.GetFiles(destination, "Converted_*.mbox").Single(), FileMode.Open, FileAccess.ReadWrite, FileShare.None))
                {
                }
            }
        }

        [Fact]
        public void TheDemoSavesTwentyAttachmentsOrTwentyFiveMessages()
        {
            string source = Wizard.NewFolder(), destination = Wizard.NewFolder(), destination2 = Wizard.NewFolder();
            // Eleven messages with two attachments each make 22 attachments, two more than the 20
            // expected to be saved.
            string attachments = Mail.Mbox(source, "attachments.mbox", Enumerable.Range(0, 11).Select(i => Mail.Message("M" + i, "", Text, Text)).ToArray());
            // Thirty messages, five more than the 25 expected to be written.
            string messages = Mail.Mbox(source, "messages.mbox", Enumerable.Range(0, 30).Select(i => Mail.Message("M" + i, "")).ToArray());
            using (MainWindow window = new MainWindow())
            {
                Wizard.ToOptions(window, attachments);
                Wizard.Run(window, destination, "radioButtonExtractAttachments");
            }
            using (MainWindow window = new MainWindow())
            {
                Wizard.ToOptions(window, messages);
                Wizard.Run(window, destination2, "radioButtonRemoveCustomHeaders");
            }

            Assert.Equal(20, Directory.GetFiles(Path.Combine(destination, "Attachments")).Length);
            Assert.Equal(25, Mail.Subjects(destination2, "Converted_*.mbox").Length);
        }

        [Fact]
        public void StopAsksAndEndsTheRunEarly()
        {
            string source = Wizard.NewFolder(), destination = Wizard.NewFolder();
            // Five thousand messages keep the export running long enough for the clicks below to
            // reach it mid-run.
            string mbox = Mail.Mbox(source, "big.mbox", Enumerable.Range(0, 5000).Select(i => Mail.Message("M" + i, "")).ToArray());
            using (MainWindow window = new MainWindow())
            {
                Wizard.ToOptions(window, mbox);
                // Run is not used here because it would wait for the export to end, so the
                // destination and mode are set by hand.
                Wizard.Get<TextBox>(window, "textBoxDestination").Text = destination;
                Wizard.Get<RadioButton>(window, "radioButtonRemoveAttachments").Checked = true;
                Button next = Wizard.Get<Button>(window, "buttonExport");
                // The first Next starts the export and turns the export button into its running
                // form. Back is then clicked mid-run, and Next is clicked again. Both ask a
                // question, and both are declined with No.
                var asked = Wizard.Answer(DialogResult.No, delegate
                {
                    Wizard.Next(window);
                    Assert.Equal(StringStore.Instance.Get(906), next.Text);
                    Wizard.Call(window, "btnBack_Click", window, System.EventArgs.Empty);
                    Wizard.Next(window);
                });
                // The first text comes from Back and the second from Next on the running button;
                // no other box opens.
                Assert.Equal(new[] { StringStore.Instance.Get(1565), StringStore.Instance.Get(915) }, asked);
                // Declining both leaves the wizard on step 4 with the export thread still set.
                Assert.Equal(4, Wizard.Get<int>(window, "currentStep"));
                Assert.NotNull(Wizard.Get<Thread>(window, "exportThread"));

                // This time the same question is answered Yes, and messages are pumped until the
                // thread field is cleared.
                var stopped = Wizard.Answer(DialogResult.Yes, delegate
                {
                    Wizard.Next(window);
                    Wizard.Pump(() => Wizard.Get<Thread>(window, "exportThread") == null);
                });

                Assert.Equal(StringStore.Instance.Get(915), stopped[0]);
                // Any count below 5000 is accepted, since where the run stops depends on timing.
                Assert.InRange(Mail.Subjects(destination, "Converted_*.mbox").Length, 0, 4999);
                Assert.Equal(StringStore.Instance.Get(419), next.Text);
            }
        }
    }
}
