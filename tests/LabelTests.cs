/*
 * Checks that X-Keywords labels, including encoded ones, turn into nested folders under the
 * destination, each holding an mbox named after its last part, and only while the label-folders
 * box is ticked. The box is ticked when the window opens. A Theory also calls the window's private
 * RepairEncodedText directly for each encoding.
 */
using System.IO;
using System.Windows.Forms;
using PSTConverterWizard;
using Xunit;

namespace MBOXCompress.Tests
{
    public class LabelTests
    {
        /// <summary>
        /// Seven messages: plain, several and slash-nested labels, one name in three encodings, no
        /// label at all (M6), and a label starting with "../" (M7).
        /// </summary>
        private static string LabelledMbox(string folder)
        {
            return Mail.Mbox(folder, "labels.mbox",
                Mail.Message("M1", "X-Keywords: Inbox\n"),
                Mail.Message("M2", "X-Keywords: Work/2024,Inbox\n"),
                Mail.Message("M3", "X-Keywords: =?UTF-8?Q?Caf=C3=A9?=\n"),
                Mail.Message("M4", "X-Keywords: =?UTF-8?B?Q2Fmw6k=?=\n"),
                Mail.Message("M5", "X-Keywords: Caf&AOk-\n"),
                Mail.Message("M6", ""),
                Mail.Message("M7", "X-Keywords: ../Out\n"));
        }

        [Fact]
        public void EachLabelBecomesAFolderWhileTheBoxIsTicked()
        {
            string source = Wizard.NewFolder(), destination = Wizard.NewFolder(), unticked = Wizard.NewFolder();
            string mbox = LabelledMbox(source);
            using (MainWindow window = new MainWindow())
            {
                Wizard.ToOptions(window, mbox);
                Wizard.Run(window, destination, "radioButtonRemoveAttachments");
            }
            using (MainWindow window = new MainWindow())
            {
                Wizard.ToOptions(window, mbox);
                Wizard.Get<CheckBox>(window, "checkBoxLabelFolders").Checked = false;
                Wizard.Run(window, unticked, "radioButtonRemoveAttachments");
            }

            // M2 carries two comma-separated labels, so it is copied into both folders, and
            // "Work/2024" becomes Work\2024\2024.mbox.
            Assert.Equal(new[] { "M1", "M2" }, Mail.Subjects(Path.Combine(destination, "Inbox"), "Inbox.mbox"));
            Assert.Equal(new[] { "M2" }, Mail.Subjects(Path.Combine(destination, "Work", "2024"), "2024.mbox"));
            // The three encodings decode to one name, so their messages share one folder.
            Assert.Equal(new[] { "M3", "M4", "M5" }, Mail.Subjects(Path.Combine(destination, "Café"), "Café.mbox"));
            // The ".." part turns into "__", so M7 stays under the destination.
            Assert.Equal(new[] { "M7" }, Mail.Subjects(Path.Combine(destination, "__", "Out"), "Out.mbox"));
            // Only the unlabelled message goes to the plain Converted_ output.
            Assert.Equal(new[] { "M6" }, Mail.Subjects(destination, "Converted_*.mbox"));
            // Unticked, all seven messages go to the plain output and no folder is made.
            Assert.Equal(new[] { "M1", "M2", "M3", "M4", "M5", "M6", "M7" }, Mail.Subjects(unticked, "Converted_*.mbox"));
            Assert.Empty(Directory.GetDirectories(unticked));
        }

        [Theory]
        [InlineData("=?UTF-8?Q?Caf=C3=A9_Bar?=", "Café Bar")]
        [InlineData("=?UTF-8?B?Q2Fmw6k=?=", "Café")]
        [InlineData("Caf&AOk-", "Café")]
        [InlineData("&AOk-t&AOk-", "été")]
        [InlineData("=?utf-8?b?Q2Fmw6k=?=", "Café")]
        [InlineData("=?utf-8?q?Caf=C3=A9?=", "Café")]
        [InlineData("Inbox,=?UTF-8?B?Q2Fmw6k=?=", "Inbox,Café")]
        public void RepairEncodedTextDecodesTheLabelName(string label, string name)
        {
            using (MainWindow window = new MainWindow())
            {
                // The text goes in an array so that a by-ref parameter can be read back from
                // args[0]; Invoke writes by-ref results back into the array it was given.
                object[] args = { label };
                Wizard.Call(window, "RepairEncodedText", args);
                Assert.Equal(name, args[0]);
            }
        }
    }
}
