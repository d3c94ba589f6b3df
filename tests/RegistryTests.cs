/*
 * Puts a default output folder into the current user's registry key before the window opens, then
 * checks that the wizard creates that folder, offers it as the destination and still shows the
 * demo title, branding and buy button. The finally block puts back the key exactly as it was
 * found.
 */
using System.IO;
using System.Windows.Forms;
using Microsoft.Win32;
using PSTConverterWizard;
using Xunit;

namespace MBOXCompress.Tests
{
    public class RegistryTests
    {
        [Fact]
        public void TheDefaultOutputFolderIsMadeAndOfferedAndTheCopyStaysADemo()
        {
            string key = "Software\\MBOX Compress";
            string folder = Path.Combine(Wizard.NewFolder(), "output");
            // The key's existence and the old value are recorded first, so the finally block can
            // choose among restoring the value, deleting only the value or deleting the whole key.
            bool existed = Registry.CurrentUser.OpenSubKey(key) != null;
            object before = Registry.GetValue("HKEY_CURRENT_USER\\" + key, StringStore.Instance.Get(66), null);
            using (RegistryKey settings = Registry.CurrentUser.CreateSubKey(key))
            {
                settings.SetValue(StringStore.Instance.Get(66), folder);
            }
            try
            {
                string source = Mail.Mbox(Wizard.NewFolder(), "a.mbox", Mail.Message("A", ""));
                using (MainWindow window = new MainWindow())
                {
                    Wizard.ToOptions(window, source);

                    // The "output" folder did not exist under the new temporary folder, so its
                    // presence shows the window made it.
                    Assert.True(Directory.Exists(folder));
                    Assert.Equal(folder, Wizard.Get<TextBox>(window, "textBoxDestination").Text);
                    Assert.Equal(StringStore.Instance.Get(171), window.Text);
                    Assert.True(Wizard.Get<bool>(window, "useDefaultBranding"));
                    Assert.True(Wizard.Get<Button>(window, "buttonBuyNow").Visible);
                }
            }
            finally
            {
                if (before != null)
                    Registry.CurrentUser.OpenSubKey(key, true).SetValue(StringStore.Instance.Get(66), before);
                else if (existed)
                    Registry.CurrentUser.OpenSubKey(key, true).DeleteValue(StringStore.Instance.Get(66));
                else
                    Registry.CurrentUser.DeleteSubKeyTree(key);
            }
        }
    }
}
