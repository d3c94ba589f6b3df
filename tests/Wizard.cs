using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MBOXCompress.Tests
{
    /// <summary>
    /// Reaches into the wizard window the way its own code does, and answers its message boxes.
    /// </summary>
    internal static class Wizard
    {
        /// <summary>
        /// Public and NonPublic are both needed because the window's controls and handlers are
        /// private. Static lets the same lookups find static members.
        /// </summary>
        private const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

        public static T Get<T>(object target, string name)
        {
            FieldInfo field = target.GetType().GetField(name, Any);
            // Falls back to a property when no field has the name. If neither exists, GetProperty
            // returns null and the call throws NullReferenceException.
            return (T)(field != null ? field.GetValue(target) : target.GetType().GetProperty(name, Any).GetValue(target));
        }

        public static void Set(object target, string name, object value)
        {
            target.GetType().GetField(name, Any).SetValue(target, value);
        }

        public static object Call(object target, string name, params object[] args)
        {
            try
            {
                return target.GetType().GetMethod(name, Any).Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                // Rethrows the handler's own exception so the test sees it and not the reflection
                // wrapper. Its original stack trace is lost.
                throw e.InnerException;
            }
        }

        /// <summary>
        /// Runs the action; every message box that opens meanwhile is answered; returns their texts.
        /// </summary>
        public static List<string> Answer(DialogResult answer, Action action)
        {
            List<string> texts = new List<string>();
            // A Windows Forms timer ticks on the UI thread even inside a modal message box's loop,
            // so it can close the boxes the action opens.
            using (System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 50 })
            {
                timer.Tick += delegate
                {
                    // ToList copies the open forms first, because answering a box closes it and
                    // changes Application.OpenForms during the loop.
                    foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm" && f.Visible).ToList())
                    {
                        texts.Add(Get<string>(box, "msgbox_text"));
                        // Setting DialogResult on a modal form closes it and hands this answer
                        // back to its caller.
                        box.DialogResult = answer;
                    }
                };
                timer.Start();
                action();
                timer.Stop();
            }
            return texts;
        }

        /// <summary>
        /// Pumps the window's messages until the condition holds (or a minute has passed).
        /// </summary>
        public static void Pump(Func<bool> until)
        {
            Stopwatch watch = Stopwatch.StartNew();
            // The one-minute limit keeps a run that never ends from hanging the test. The test's
            // assertions then report the failure.
            while (!until() && watch.ElapsedMilliseconds < 60000)
            {
                Application.DoEvents();
                // The sleep keeps the loop from spinning at full load while the worker thread
                // runs.
                Thread.Sleep(10);
            }
        }

        public static void Next(Form window)
        {
            Call(window, "btnNext_Click", window, EventArgs.Empty);
        }

        /// <summary>
        /// Steps 1 to 3 as a user takes them: the source, the tree loaded, the files ticked (the source
        /// itself where none are given); then Next to the options.
        /// </summary>
        public static void ToOptions(Form window, string source, params string[] files)
        {
            window.Show();
            // The first Next leaves the welcome step.
            Next(window);
            Get<TextBox>(window, "textBoxSourcePath").Text = source;
            Next(window);
            TreeView tree = Get<TreeView>(window, "treeViewFolders");
            // The tree loads in the background. The source node is the first child of the machine
            // root.
            Pump(() => tree.Nodes.Count > 0);
            TreeNode sourceNode = tree.Nodes[0].Nodes[0];
            // Ticking the source itself selects everything under it. When files are given, only
            // those are ticked.
            sourceNode.Checked = files.Length == 0;
            foreach (string file in files)
            {
                TreeNode node = sourceNode;
                // Each file must lie under source. Its path is cut below the source and walked one
                // name at a time, expanding every node so its children exist.
                foreach (string part in file.Substring(source.Length).Split(new[] { Path.DirectorySeparatorChar }, StringSplitOptions.RemoveEmptyEntries))
                {
                    node.Expand();
                    node = node.Nodes.Cast<TreeNode>().First(n => n.Text == part);
                }
                node.Checked = true;
            }
            Next(window);
        }

        /// <summary>
        /// Clicks Next at step 4 and waits for the end of the run; returns the texts of the message boxes.
        /// </summary>
        public static List<string> Run(Form window, string destination, string option)
        {
            Get<TextBox>(window, "textBoxDestination").Text = destination;
            Get<RadioButton>(window, option).Checked = true;
            return Answer(DialogResult.OK, delegate
            {
                Next(window);
                // The run is over once the window clears exportThread.
                Pump(() => Get<Thread>(window, "exportThread") == null);
            });
        }

        public static string NewFolder()
        {
            // A unique temp folder per call keeps tests from seeing each other's files.
            string path = Path.Combine(Path.GetTempPath(), "mboxcompress-test-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(path);
            return path;
        }
    }

    /// <summary>
    /// Writes test mailboxes.
    /// </summary>
    internal static class Mail
    {
        /// <summary>
        /// A body line that the clean-up for referenced attachment files must leave alone.
        /// </summary>
        public const string Line = "See the Attachment at https://example.org/x, caf\u00e9 au lait.";

        /// <summary>
        /// A message; each attachment is named after the subject and its number ("S_1.bin").
        /// </summary>
        public static string Message(string subject, string headers, params byte[][] attachments)
        {
            string text = "From: alice@example.com\nTo: bob@example.com\nSubject: " + subject + "\n" + headers + "MIME-Version: 1.0\n";
            string body = "Content-Type: text/plain; charset=utf-8\nContent-Transfer-Encoding: 8bit\n\nBody of " + subject + "\n" + Line + "\n";
            if (attachments.Length == 0)
                return text + body;
            text += "Content-Type: multipart/mixed; boundary=\"b\"\n\n--b\n" + body;
            for (int i = 0; i < attachments.Length; i++)
            {
                // The subject goes into the file name as given, so "../E" yields the name
                // "../E_1.bin".
                text += "--b\nContent-Type: application/octet-stream\nContent-Disposition: attachment; filename=\"" + subject + "_" + (i + 1) + ".bin\"\n"
                    + "Content-Transfer-Encoding: base64\n\n" + Convert.ToBase64String(attachments[i]) + "\n";
            }
            return text + "--b--\n";
        }

        public static string Mbox(string folder, string name, params string[] messages)
        {
            string path = Path.Combine(folder, name);
            // Each message gets a "From " separator line before it and an empty line after it.
            File.WriteAllText(path, string.Concat(messages.Select(m => "From alice@example.com Mon Dec  7 10:00:00 2026\n" + m + "\n")));
            return path;
        }

        /// <summary>
        /// The subjects of the messages in the mbox files that the pattern finds, in order.
        /// </summary>
        public static string[] Subjects(string folder, string pattern)
        {
            // Files are read in name order. Only lines starting "Subject: " count, and 9 is that
            // prefix's length.
            return Directory.GetFiles(folder, pattern).OrderBy(f => f).SelectMany(File.ReadAllLines)
                .Where(l => l.StartsWith("Subject: ")).Select(l => l.Substring(9)).ToArray();
        }
    }
}
