/*
 * Exercises the batch conversion dialog end to end under Mono. Each test gets a fresh form and a
 * unique temporary root holding an existing source folder and a target path that does not exist
 * yet. Handlers are invoked by reflection and the message boxes they raise are answered in order.
 * Each test therefore pins both the sequence of box captions and the files left behind, and
 * Dispose removes the whole root.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Dialogs;
using ImageMagick;
using Resources.Text;
using Xunit;

namespace PhotoSurveyor.Tests
{
    public class BatchConvertFormTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets its own GUID-named root;
        /// the N format drops the hyphens.
        /// </summary>
        private readonly string root = Path.Combine(Path.GetTempPath(), "PhotoSurveyor.Tests." + Guid.NewGuid().ToString("N"));
        private readonly string source;
        private readonly string target;
        private readonly BatchConvertForm form;

        public BatchConvertFormTests()
        {
            // Settings are redirected and the native Magick library is preloaded before the form
            // is built or any MagickImage is created.
            Ui.IsolateSettings();
            AppStartup.Initialize();
            form = new BatchConvertForm();
            source = Directory.CreateDirectory(Path.Combine(root, "source")).FullName;
            // Only the path is set. The folder is left missing, so Start first asks GetString52.
            target = Path.Combine(root, "target");
            Ui.Field<TextBox>(form, "sourceTextBox").Text = source;
            Ui.Field<TextBox>(form, "targetTextBox").Text = target;
        }

        public void Dispose()
        {
            form.Dispose();
            Directory.Delete(root, true);
        }

        /// <summary>
        /// Writes a 40×20 JPEG whose EXIF tag records the given orientation, so a test can check
        /// that conversion applies it.
        /// </summary>
        private static void WriteJpeg(string path, OrientationType orientation = OrientationType.TopLeft)
        {
            using (var image = new MagickImage(MagickColors.Red, 40, 20))
            {
                // Writing keeps the orientation in the EXIF profile's tag, which must exist.
                var exif = new ExifProfile();
                exif.SetValue(ExifTag.Orientation, (ushort)orientation);
                image.SetProfile(exif);
                image.Orientation = orientation;
                image.Format = MagickFormat.Jpeg;
                image.Write(path);
            }
        }

        /// <summary>
        /// Clicks Start and answers each box with the next given result; any extra boxes get OK.
        /// </summary>
        private System.Collections.Generic.List<string> Start(params DialogResult[] answers) =>
            Ui.AnsweringMessageBoxes(() => Ui.Handler(form, "StartButton_Click"), answers);

        [Fact]
        public void LeavingSourceSetsDefaultTargetNumberedPastExistingFolders()
        {
            TextBox sourceTextBox = Ui.Field<TextBox>(form, "sourceTextBox");
            TextBox targetTextBox = Ui.Field<TextBox>(form, "targetTextBox");
            string basePath = Path.Combine(source, TextResources.GetString46());

            Ui.Handler(form, "SourceTextBox_Leave");
            Assert.Equal(basePath, targetTextBox.Text);

            Directory.CreateDirectory(basePath);
            // With the plain name and number 2 both taken, the next proposal is number 3.
            Directory.CreateDirectory(basePath + TextResources.GetString47() + "2");
            Ui.Handler(form, "SourceTextBox_Leave");
            Assert.Equal(basePath + TextResources.GetString47() + "3", targetTextBox.Text);

            // A blank box is left alone; a path that does not exist is refused.
            sourceTextBox.Text = " ";
            Assert.Empty(Ui.AnsweringMessageBoxes(() => Ui.Handler(form, "SourceTextBox_Leave")));
            sourceTextBox.Text = Path.Combine(root, "missing");
            Assert.Equal(new[] { TextResources.GetString49() }, Ui.AnsweringMessageBoxes(() => Ui.Handler(form, "SourceTextBox_Leave")));
            // The refused path leaves the earlier proposal in place.
            Assert.Equal(basePath + TextResources.GetString47() + "3", targetTextBox.Text);
        }

        [Fact]
        public void StartConvertsJpegsIntoNewTargetAndOpensIt()
        {
            WriteJpeg(Path.Combine(source, "plain.jpg"));
            // RightTop with an upper-case extension checks both the rotation and the
            // case-insensitive extension match.
            WriteJpeg(Path.Combine(source, "turned.JPEG"), OrientationType.RightTop);
            File.WriteAllText(Path.Combine(source, "broken.jpg"), "not an image");
            // The text file is never counted, while the broken .jpg is counted and then fails.
            File.WriteAllText(Path.Combine(source, "notes.txt"), "not a photo");
            // A stand-in for explorer.exe that records the folder it is asked to open.
            string bin = Directory.CreateDirectory(Path.Combine(root, "bin")).FullName;
            string explorer = Path.Combine(bin, TextResources.GetString68());
            string opened = Path.Combine(root, "opened");
            // The script writes to a .part file and then renames it, so the polling below never
            // reads a half-written file.
            File.WriteAllText(explorer, "#!/bin/sh\necho \"$1\" > " + opened + ".part && mv " + opened + ".part " + opened + "\n");
            System.Diagnostics.Process.Start("chmod", "+x " + explorer).WaitForExit();
            string path = Environment.GetEnvironmentVariable("PATH");
            // Prepended so that the program's launch of explorer.exe finds the script first; the
            // old PATH is restored in the finally block.
            Environment.SetEnvironmentVariable("PATH", bin + Path.PathSeparator + path);
            try
            {
                // The broken file is skipped, and the run ends in the error message.
                var captions = Start(DialogResult.Yes);

                // GetString52 is answered Yes, which creates the target; the GetString11 box then
                // gets the default OK.
                Assert.Equal(new[] { TextResources.GetString52(), TextResources.GetString11() }, captions);
                string[] outputs = { "plain" + TextResources.GetString71(), "turned" + TextResources.GetString71() };
                Assert.Equal(outputs, Directory.GetFiles(target).Select(Path.GetFileName).OrderBy(n => n));
                using (var turned = new MagickImage(Path.Combine(target, outputs[1])))
                {
                    Assert.Equal(MagickFormat.Jpeg, turned.Format);
                    // The RightTop source was 40×20. Applying the orientation swaps it to 20×40
                    // and resets the tag to TopLeft.
                    Assert.Equal((20u, 40u), (turned.Width, turned.Height));
                    Assert.Equal(OrientationType.TopLeft, turned.Orientation);
                }
                ProgressBar progressBar = Ui.Field<ProgressBar>(form, "progressBar");
                // Three JPEG candidates, the broken one included, so the bar counts attempts
                // rather than successes: 3 of 3.
                Assert.Equal((3, 3), (progressBar.Value, progressBar.Maximum));

                File.Delete(Path.Combine(source, "broken.jpg"));
                // The target now holds files, so GetString56 comes first; the second Yes, to
                // GetString7, opens the target folder.
                captions = Start(DialogResult.Yes, DialogResult.Yes);

                Assert.Equal(new[] { TextResources.GetString56(), TextResources.GetString7() }, captions);
                // The script runs in its own process, so the test waits up to 50 × 100 ms = 5 s
                // for its output.
                for (int i = 0; i < 50 && !File.Exists(opened); i++) Thread.Sleep(100);
                Assert.Equal(target, File.ReadAllText(opened).Trim());
                // The target was emptied and refilled, so only the two converted files remain.
                Assert.Equal(outputs, Directory.GetFiles(target).Select(Path.GetFileName).OrderBy(n => n));
            }
            finally
            {
                Environment.SetEnvironmentVariable("PATH", path);
            }
        }

        [Theory]
        [InlineData(DialogResult.Yes)]
        [InlineData(DialogResult.No)]
        public void TargetHoldingFilesIsEmptiedOnlyAfterYes(DialogResult answer)
        {
            // A subfolder and a file in the target: only the file is removed on Yes.
            Directory.CreateDirectory(Path.Combine(target, "kept"));
            File.WriteAllText(Path.Combine(target, "old.jpg"), "");
            File.WriteAllText(Path.Combine(source, "notes.txt"), "");

            var captions = Start(answer);

            bool yes = answer == DialogResult.Yes;
            // After emptying, a source without JPEG files is reported.
            Assert.Equal(yes ? new[] { TextResources.GetString56(), TextResources.GetString60() } : new[] { TextResources.GetString56() }, captions);
            Assert.Equal(!yes, File.Exists(Path.Combine(target, "old.jpg")));
            Assert.True(Directory.Exists(Path.Combine(target, "kept")));
        }

        [Fact]
        public void StopDuringRunCancelsBeforeNextFileAndRestoresButtons()
        {
            Directory.CreateDirectory(target);
            WriteJpeg(Path.Combine(source, "a.jpg"));
            WriteJpeg(Path.Combine(source, "b.jpg"));
            Label statusLabel = Ui.Field<Label>(form, "statusLabel");
            EventHandler stop = null;
            // The handler detaches itself first, so Stop is clicked exactly once, at the first
            // status change after Start.
            stop = (sender, e) => { statusLabel.TextChanged -= stop; Ui.Handler(form, "StopButton_Click"); };
            statusLabel.TextChanged += stop;

            var captions = Start();

            // The target exists and is empty, so no creation or emptying question comes before the
            // cancel report.
            Assert.Equal(new[] { TextResources.GetString66() }, captions);
            Assert.Empty(Directory.GetFiles(target));
            // After Stop, the progress bar is reset and the buttons return to their idle state.
            Assert.Equal(0, Ui.Field<ProgressBar>(form, "progressBar").Value);
            Assert.Equal(TextResources.GetString64(), statusLabel.Text);
            Assert.True(Ui.Field<Button>(form, "startButton").Enabled);
            Button stopButton = Ui.Field<Button>(form, "stopButton");
            Assert.Equal((false, TextResources.GetString72()), (stopButton.Enabled, stopButton.Text));
        }

        [Fact]
        public void StartRefusesMissingSourceAndStopsWhenNewTargetIsDeclined()
        {
            Ui.Field<TextBox>(form, "sourceTextBox").Text = Path.Combine(root, "missing");
            Assert.Equal(new[] { TextResources.GetString49() }, Start());

            Ui.Field<TextBox>(form, "sourceTextBox").Text = source;
            Assert.Equal(new[] { TextResources.GetString52() }, Start(DialogResult.No));
            // Declining the GetString52 question ends the run before any folder is made.
            Assert.False(Directory.Exists(target));
        }
    }
}
