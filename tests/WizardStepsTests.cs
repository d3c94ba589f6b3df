/*
 * Drives the first three wizard steps one click at a time through reflection. It checks the
 * warnings that keep the wizard in place: no source, a tree still loading and no files ticked. It
 * also checks the lazy folder tree, that only ticked files are converted, and that Back asks
 * before moving. Each test reads currentStep to see where the wizard stopped.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using PSTConverterWizard;
using Xunit;

namespace MBOXCompress.Tests
{
    public class WizardStepsTests
    {
        [Fact]
        public void NextWithoutASourceWarnsAndStays()
        {
            using (MainWindow window = new MainWindow())
            {
                window.Show();
                // The first Next leaves the welcome step; the second, with an empty source path,
                // raises the only warning.
                Wizard.Next(window);
                var texts = Wizard.Answer(DialogResult.OK, () => Wizard.Next(window));

                Assert.Equal(new[] { StringStore.Instance.Get(509) }, texts);
                Assert.Equal(2, Wizard.Get<int>(window, "currentStep"));
            }
        }

        [Fact]
        public void NextWhileTheTreeStillLoadsWarnsAndStays()
        {
            using (MainWindow window = new MainWindow())
            {
                window.Show();
                Wizard.Next(window);
                Wizard.Get<TextBox>(window, "textBoxSourcePath").Text = Wizard.NewFolder();
                Wizard.Next(window);
                // Back's Yes, taken before the tree load has come back (no message is pumped meanwhile)
                Wizard.Set(window, "currentStep", 2);
                // With the step set back before the tree load has returned, the next Next meets a
                // load still in progress.
                Wizard.Call(window, "ShowStep", 2);
                var texts = Wizard.Answer(DialogResult.OK, () => Wizard.Next(window));

                Assert.Equal(new[] { StringStore.Instance.Get(586) }, texts);
                Assert.Equal(2, Wizard.Get<int>(window, "currentStep"));
            }
        }

        [Fact]
        public void TheTreeShowsTheSourceThenSubfoldersAndFilesOnExpanding()
        {
            string source = Wizard.NewFolder();
            Directory.CreateDirectory(Path.Combine(source, "sub"));
            Mail.Mbox(source, "a.mbox");
            Mail.Mbox(Path.Combine(source, "sub"), "b.mbox");
            using (MainWindow window = new MainWindow())
            {
                window.Show();
                Wizard.Next(window);
                Wizard.Get<TextBox>(window, "textBoxSourcePath").Text = source;
                Wizard.Next(window);
                TreeView tree = Wizard.Get<TreeView>(window, "treeViewFolders");
                // The tree is filled asynchronously, so messages are pumped until its root node
                // appears.
                Wizard.Pump(() => tree.Nodes.Count > 0);

                TreeNode root = tree.Nodes[0];
                // The root is named after the machine; its one child is the source path, which
                // holds a single placeholder child until it is expanded.
                Assert.Equal(Environment.MachineName, root.Text);
                Assert.Equal(source, root.Nodes[0].Text);
                Assert.Equal(StringStore.Instance.Get(1917), root.Nodes[0].Nodes[0].Text);
                Assert.False(Wizard.Get<Label>(window, "labelProgress").Visible);
                root.Nodes[0].Expand();
                // Expanding lists subfolders before mbox files.
                Assert.Equal(new[] { "sub", "a.mbox" }, root.Nodes[0].Nodes.Cast<TreeNode>().Select(n => n.Text));
                TreeNode sub = root.Nodes[0].Nodes[0];
                Assert.Equal(StringStore.Instance.Get(1917), sub.Nodes[0].Text);
                sub.Expand();
                Assert.Equal(new[] { "b.mbox" }, sub.Nodes.Cast<TreeNode>().Select(n => n.Text));
                // Nothing is ticked, so Next warns and the wizard stays on step 3.
                Assert.Equal(new[] { StringStore.Instance.Get(746) }, Wizard.Answer(DialogResult.OK, () => Wizard.Next(window)));
                Assert.Equal(3, Wizard.Get<int>(window, "currentStep"));
            }
        }

        [Fact]
        public void OnlyTheTickedFilesAreConverted()
        {
            string source = Wizard.NewFolder(), destination = Wizard.NewFolder();
            Directory.CreateDirectory(Path.Combine(source, "sub"));
            string a = Mail.Mbox(source, "a.mbox", Mail.Message("A", ""));
            Mail.Mbox(source, "c.mbox", Mail.Message("C", ""));
            string b = Mail.Mbox(Path.Combine(source, "sub"), "b.mbox", Mail.Message("B", ""));
            using (MainWindow window = new MainWindow())
            {
                // b is passed before a to show the order of ticking does not matter; c.mbox is
                // left unticked and must not appear in the output.
                Wizard.ToOptions(window, source, b, a);
                Wizard.Run(window, destination, "radioButtonRemoveAttachments");

                Assert.Equal(new[] { "A", "B" }, Mail.Subjects(destination, "Converted_*.mbox").OrderBy(s => s));
            }
        }

        [Fact]
        public void BackAsksBeforeGoingOneStepBack()
        {
            using (MainWindow window = new MainWindow())
            {
                window.Show();
                Wizard.Next(window);
                Wizard.Get<TextBox>(window, "textBoxSourcePath").Text = Wizard.NewFolder();
                Wizard.Next(window);

                // Back from step 3 asks first; No keeps the step, and Yes returns to step 2 with
                // the source box visible again.
                Assert.Equal(new[] { StringStore.Instance.Get(1739) }, Wizard.Answer(DialogResult.No, () => Wizard.Call(window, "btnBack_Click", window, EventArgs.Empty)));
                Assert.Equal(3, Wizard.Get<int>(window, "currentStep"));
                Wizard.Answer(DialogResult.Yes, () => Wizard.Call(window, "btnBack_Click", window, EventArgs.Empty));
                Assert.Equal(2, Wizard.Get<int>(window, "currentStep"));
                Assert.True(Wizard.Get<TextBox>(window, "textBoxSourcePath").Visible);
            }
        }
    }
}
