/*
 * Checks the main window in its unlicensed state: its title, and that each menu item opens a modal
 * dialog that closes through its own button.
 */
using System.Linq;
using System.Windows.Forms;
using Dialogs;
using Resources.Text;
using Xunit;

namespace PhotoSurveyor.Tests
{
    public class MainFormTests
    {
        public MainFormTests() => Ui.IsolateSettings();

        [Fact]
        public void StartShowsTrialTitleAndMenuOpensBothDialogsWhichClose()
        {
            AppStartup.Initialize();
            using (var mainForm = new MainForm())
            {
                mainForm.Show();
                // The isolated settings hold no license, so the unlicensed title applies.
                Assert.Equal(TextResources.GetString37(), mainForm.Text);

                var opened = new System.Collections.Generic.List<string>();
                foreach (ToolStripItem item in mainForm.MainMenuStrip.Items)
                {
                    // Each dialog is closed through its own close button.
                    opened.AddRange(Ui.Answering(item.PerformClick, dialog => Ui.Field<Button>(dialog, "closeButton").PerformClick()));
                }

                // Menu order fixes the order of captions: the batch dialog first, then the license
                // dialog's trial title.
                Assert.Equal(new[] { TextResources.GetString89(), TextResources.GetString2() }, opened);
            }
        }
    }
}
