/*
 * Opens the window and checks its title, its welcome text, the first tab's name and the two
 * purchase buttons shown in the demo.
 */
using System.Windows.Forms;
using PSTConverterWizard;
using Xunit;

namespace MBOXCompress.Tests
{
    public class StartTests
    {
        [Fact]
        public void OpensAtTheWelcomeStepAsADemo()
        {
            using (MainWindow window = new MainWindow())
            {
                window.Show();
                // Pumps messages once so the window's load-time handlers have run before anything
                // is read.
                Application.DoEvents();

                Assert.Equal(StringStore.Instance.Get(171), window.Text);
                Assert.Contains("makes your MBOX mailbox files smaller", Wizard.Get<RichTextBox>(window, "richTextBoxWelcome").Text);
                Assert.Equal(StringStore.Instance.Get(375), Wizard.Get<TabControl>(window, "tabControlMain").TabPages[0].Text);
                Assert.True(Wizard.Get<Button>(window, "buttonBuyNow").Visible);
                Assert.True(Wizard.Get<Button>(window, "buttonActivate").Visible);
            }
        }
    }
}
