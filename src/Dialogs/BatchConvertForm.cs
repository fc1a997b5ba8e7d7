/*
 * Converts the image files in one folder to JPEG files in another folder with Magick.NET, one file
 * at a time on the UI thread. Choosing a source folder, by dialog or by typing it and leaving the
 * box, proposes a numbered default target below it. StartButton_Click checks both folders, offers
 * to create or empty the target, collects the top-level files with either of two resource-defined
 * extensions, and converts them in order while updating the progress bar and status. SetBusy locks
 * the inputs and enables Stop for the run. The loop and StopButton_Click share cancellationSource,
 * and Application.DoEvents in the loop lets a Stop click get through between files. ConvertImage
 * returns per-file errors instead of throwing, so the run continues and reports the latest error
 * at the end.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using ImageMagick;
using Resources.Text;

namespace Dialogs
{
    /// <summary>
    /// Apart from the controls, the only field is the cancellation source for the current run.
    /// </summary>
    public class BatchConvertForm : Form
    {
        /// <summary>
        /// Created fresh at the start of each run in StartButton_Click and disposed in its finally
        /// block; StopButton_Click only calls Cancel on it, and the loop checks the token once per
        /// file.
        /// </summary>
        private CancellationTokenSource cancellationSource;
        private IContainer components;
        private TextBox sourceTextBox;
        private TextBox targetTextBox;
        private Label sourceLabel;
        private Label targetLabel;
        private Button browseSourceButton;
        private Button browseTargetButton;
        private Button startButton;
        private Button stopButton;
        private Button closeButton;
        private ProgressBar progressBar;
        private Label statusLabel;

        // =========================================================
        // 建構子：初始化 UI
        // =========================================================
        public BatchConvertForm()
        {
            // Builds every control and wires each event handler, so no handler can run before this
            // returns.
            InitializeComponent();
        }

        // =========================================================
        // 瀏覽來源按鈕事件: 使用者選擇原始照片目錄，並連動更新預設目標目錄
        // =========================================================
        private void BrowseSourceButton_Click(object sender, EventArgs e)
        {
            using (FolderBrowserDialog dialog = new FolderBrowserDialog())
            {
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    string selectedPath = dialog.SelectedPath;
                    sourceTextBox.Text = selectedPath; // 填入原始圖片目錄
                    // A typed path reaches the same update through SourceTextBox_Leave.
                    UpdateDefaultTargetFolder(selectedPath); // 自動更新預設輸出目錄
                }
            }
        }

        // =========================================================
        // UI Auto Calc: 自動拼接預設輸出目錄，並自動判斷衝突編號
        // =========================================================
        private void UpdateDefaultTargetFolder(string sourceFolder)
        {
            string folderName = TextResources.GetString46(); // 固定子目錄名
            string basePath = Path.Combine(sourceFolder, folderName);

            // Numbering starts at 2 so the unnumbered folder counts as the first; if basePath and
            // basePath plus separator plus 2 both exist, the loop stops at basePath plus separator
            // plus 3. Nothing is created here, only proposed.
            int suffix = 2;
            string candidate = basePath;
            while (Directory.Exists(candidate))
            {
                candidate = basePath + TextResources.GetString47() + suffix.ToString(); // 已存在時加上遞增編號
                suffix++;
            }
            targetTextBox.Text = candidate;
        }

        // =========================================================
        // 瀏覽目標目錄按鈕
        // =========================================================
        private void BrowseTargetButton_Click(object sender, EventArgs e)
        {
            using (FolderBrowserDialog dialog = new FolderBrowserDialog())
            {
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    // A browsed target replaces the proposed default and is not checked until
                    // Start.
                    targetTextBox.Text = dialog.SelectedPath;
                }
            }
        }

        // =========================================================
        // UI Action Event: 批次轉換啟動點
        // - 執行前置檢查，必要時建立目標目錄或清空非空的目標目錄
        // - 逐一轉換圖片，並即時更新 Progress BAR
        // - 處理 final UI 結果呈現
        // =========================================================
        private void StartButton_Click(object sender, EventArgs e)
        {
            string sourceFolder = sourceTextBox.Text; // 使用者選定的原始照片目錄
            string targetFolder = targetTextBox.Text; // 目標目錄

            // 前置檢查
            if (!Directory.Exists(sourceFolder))
            {
                MessageBox.Show(TextResources.GetString48(), TextResources.GetString49());
                return;
            }
            // Both paths are read from the text boxes as they stand, so a path edited after the
            // Leave check is validated again here.
            if (!Directory.Exists(targetFolder))
            {
                if (MessageBox.Show(TextResources.GetString50() + targetFolder + TextResources.GetString51(),
                               TextResources.GetString52(), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    try
                    { Directory.CreateDirectory(targetFolder); } // 如果不存在，則建立
                    catch (System.Exception ex)
                    {
                        MessageBox.Show(TextResources.GetString53() + ex.Message, TextResources.GetString11());
                        return;
                    }
                }
                else
                { return; } // 使用者選 [否] 則結束
            }
            else if (Directory.GetFiles(targetFolder).Length > 0) // 目標目錄非空
            {
                if (MessageBox.Show(TextResources.GetString54() + targetFolder + TextResources.GetString55(),
                               TextResources.GetString56(), MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
                {
                    // ClearFolder has already shown its own error when it returns false, so the
                    // run just stops, with the target possibly partly emptied.
                    if (!ClearFolder(targetFolder))
                    { return; }
                }
                else
                { return; }
            }
            var imageFiles = new System.Collections.Generic.List<string>(); // 收集要處理的圖片，同時用來設定 Progress BAR
            // Without a search option Directory.GetFiles lists only the top level, so images in
            // subfolders are not converted.
            foreach (var file in Directory.GetFiles(sourceFolder)) // 遍歷來源目錄下的所有檔案，篩選出有效的圖片
            {
                // Path.GetExtension keeps the leading dot, and lowercasing makes the comparison
                // ignore the case of the file's extension.
                string extension = Path.GetExtension(file).ToLower();
                if (extension == TextResources.GetString57() || extension == TextResources.GetString58())
                {
                    imageFiles.Add(file);
                }
            }
            if (imageFiles.Count == 0)
            {
                MessageBox.Show(TextResources.GetString59(), TextResources.GetString60(), MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            SetBusy(true); // 執行中鎖定 UI
            progressBar.Minimum = 0;
            // Maximum equals the file count, so setting Value to processed reaches exactly Maximum
            // after the last file.
            progressBar.Maximum = imageFiles.Count;
            progressBar.Value = 0;

            // 建立取消權杖
            cancellationSource = new CancellationTokenSource();

            try
            {
                int processed = 0;
                System.Exception failure = null; // 最後一張轉換失敗的錯誤
                foreach (var imageFile in imageFiles)
                {
                    // 讓 GUI 保持回應，以便處理取消按鈕
                    Application.DoEvents();
                    processed++;

                    string fileName = Path.GetFileName(imageFile);
                    statusLabel.Text = TextResources.GetString61() + fileName + TextResources.GetString62() + processed.ToString() + TextResources.GetString63() + imageFiles.Count.ToString() + TextResources.GetString9(); // 顯示目前處理進度
                    // The counter and status label are updated before this check, so on cancel the
                    // label names a file that the break then skips without converting or advancing
                    // the bar.
                    if (cancellationSource.Token.IsCancellationRequested)
                    {
                        break;
                    }

                    // A failed conversion is skipped so the rest still runs, and the progress bar
                    // still advances for it. Its error is kept for the end of the run.
                    failure = ConvertImage(imageFile, targetFolder) ?? failure;
                    progressBar.Value = processed;
                }
                // Cancellation is checked first, so a run stopped after some failures reports only
                // the cancel and drops the stored error.
                if (cancellationSource.Token.IsCancellationRequested) // STATUS finalization
                { progressBar.Value = 0; statusLabel.Text = TextResources.GetString64(); MessageBox.Show(TextResources.GetString65(), TextResources.GetString66()); }
                else if (failure != null) // 有圖片轉換失敗時顯示錯誤，不顯示完成訊息
                {
                    // Any failed file suppresses the completion prompt and the offer to open the
                    // target; only the latest failure's message is shown, with no count of
                    // failures.
                    MessageBox.Show(TextResources.GetString69() + failure.Message,
                                    TextResources.GetString11(), MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                else
                {
                    // The target folder is passed as the argument to Process.Start only when the
                    // user answers Yes.
                    if (MessageBox.Show(TextResources.GetString67(),
                              TextResources.GetString7(), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                    { Process.Start(TextResources.GetString68(), targetFolder); } // 開啟目標目錄
                }
            }
            catch (System.Exception ex)
            {
                // Reached for errors outside ConvertImage, such as from Process.Start or the UI
                // updates; conversion errors never arrive here because ConvertImage returns them.
                MessageBox.Show(TextResources.GetString69() + ex.Message,
                                TextResources.GetString11(), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                // Runs on every exit from the try, so the inputs unlock and Stop is disabled with
                // its text restored even after an exception.
                SetBusy(false);
                if (cancellationSource != null)
                {
                    cancellationSource.Dispose();
                }
            }
        }

        // =========================================================
        // 取消作業
        // =========================================================
        private void StopButton_Click(object sender, EventArgs e)
        {
            if (cancellationSource != null)
            {
                // Only flags the token; the loop notices it after the current file finishes and
                // DoEvents returns.
                cancellationSource.Cancel();
            }
            // SetBusy(false) at the end of the run disables it again and resets its text, so this
            // change lasts only until the loop exits.
            stopButton.Enabled = false; // 停用按鈕防止重複點擊
            stopButton.Text = TextResources.GetString70();
        }

        // =========================================================
        // 使用 Magick.NET 將單張圖片轉存為 JPEG
        // - 品質固定為 85
        // - 輸出檔名加上固定後綴
        // - 失敗時回傳其錯誤，成功時回傳 null
        // =========================================================
        private System.Exception ConvertImage(string sourceFile, string targetFolder)
        {
            try
            {
                // Reading, orienting and writing all sit inside the try, so an unreadable image or
                // a failed write comes back as the returned exception.
                using (MagickImage image = new MagickImage(sourceFile))
                {
                    image.AutoOrient(); // 自動校正照片的方向
                    image.Orientation = OrientationType.TopLeft; // 強制重設 Orientation 標記 - 重繪像素後 相機 EXIF 不可被錯誤映射
                    image.Format = MagickFormat.Jpeg;
                    image.Quality = 85; // 輸出品質 85

                    // The name keeps the source stem and appends a fixed suffix from resources.
                    // A name already written in this run (a.jpg and a.jpeg share a stem) is
                    // numbered like the default target folder, so no output is overwritten.
                    string outputName = Path.GetFileNameWithoutExtension(sourceFile) + TextResources.GetString71(); // 檔名後自動加上後綴
                    string outputPath = Path.Combine(targetFolder, outputName);
                    // Each retry rebuilds the name from the source stem, so the first collision
                    // yields stem, separator, 2 and suffix, the next 3, and so on until a free
                    // name is found.
                    for (int suffix = 2; System.IO.File.Exists(outputPath); suffix++)
                    {
                        outputPath = Path.Combine(targetFolder, Path.GetFileNameWithoutExtension(sourceFile) + TextResources.GetString47() + suffix.ToString() + TextResources.GetString71());
                    }
                    image.Write(outputPath);
                }
                return null;
            }
            catch (System.Exception ex) // 單張圖片失敗時略過，不中斷整批作業
            {
                // Returning rather than rethrowing keeps one bad file from ending the loop in
                // StartButton_Click.
                return ex;
            }
        }

        // =========================================================
        // 切換 UI 鎖定狀態
        // ========================================================
        private void SetBusy(bool busy)
        {
            // Every control that could change the folders or start a second run is locked while
            // busy; Close stays usable.
            browseSourceButton.Enabled = !busy; //  瀏覽來源目錄按鈕
            browseTargetButton.Enabled = !busy; //  瀏覽目標目錄按鈕
            startButton.Enabled = !busy; //   啟動主按鈕
            sourceTextBox.ReadOnly = busy; // 原始照片路徑
            targetTextBox.ReadOnly = busy; // 目標目錄路徑
            stopButton.Enabled = busy; // 終止按鈕此時亮起解鎖
            // The same resource text is set for busy and idle, which also undoes the text
            // StopButton_Click puts on the button.
            stopButton.Text = TextResources.GetString72();
        }

        // =========================================================
        // UI Event: 關閉視窗退出
        // =========================================================
        private void CloseButton_Click(object sender, EventArgs e)
        {
            Close();
        }

        // =========================================================
        // 清空目標目錄內的檔案
        // - 不刪除子目錄
        // - 刪除失敗時顯示訊息並回傳 false
        // =========================================================
        private bool ClearFolder(string folder)
        {
            try
            {
                // Only files directly in the folder are deleted; subfolders and their contents
                // stay.
                string[] files = Directory.GetFiles(folder);
                foreach (var file in files)
                {
                    // Deletion stops at the first failure, so files deleted before it are already
                    // gone when false is returned.
                    System.IO.File.Delete(file);
                }
                return true;
            }
            catch (System.Exception ex)
            {
                MessageBox.Show(TextResources.GetString73() + ex.Message, TextResources.GetString74());
                return false;
            }
        }

        // =========================================================
        // UI Event: 來源路徑文字框失去焦點時觸發
        // =========================================================
        private void SourceTextBox_Leave(object sender, EventArgs e)
        {
            // 如果失去焦點是因為「使用者點擊了關閉按鈕」 直接放棄自動更新，讓按鈕執行關閉
            if (ActiveControl == closeButton)
            {
                return;
            }

            string sourceFolder = sourceTextBox.Text;
            // An empty box is left alone without a message, so clearing the source does not change
            // the target.
            if (string.IsNullOrWhiteSpace(sourceFolder))
            {
                return;
            }

            // 如果電腦裡根本不存在這個目錄 強抓焦點回去，不讓他往下執行
            if (!Directory.Exists(sourceFolder))
            {
                MessageBox.Show(TextResources.GetString48(), TextResources.GetString49());
                // Focus returns to the box with its text selected, and leaving it again repeats
                // this check.
                sourceTextBox.Focus();
                sourceTextBox.SelectAll();
                return;
            }
            // Recomputed on each valid leave, so this overwrites any target the user had browsed
            // to earlier.
            UpdateDefaultTargetFolder(sourceFolder); // 依原始照片目錄更新預設輸出目錄
        }

        // =========================================================
        // 資源釋放
        // =========================================================
        protected override void Dispose(bool disposing)
        {
            // Controls added to Controls are disposed by base.Dispose; components is disposed only
            // when it has been set.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        // =========================================================
        // 初始化 UI 元件
        // =========================================================
        private void InitializeComponent()
        {
            sourceTextBox = new TextBox();
            targetTextBox = new TextBox();
            sourceLabel = new Label();
            targetLabel = new Label();
            browseSourceButton = new Button();
            browseTargetButton = new Button();
            startButton = new Button();
            stopButton = new Button();
            closeButton = new Button();
            progressBar = new ProgressBar();
            statusLabel = new Label();
            SuspendLayout();
            sourceTextBox.Location = new System.Drawing.Point(139, 27);
            sourceTextBox.Name = TextResources.GetString75();
            sourceTextBox.Size = new System.Drawing.Size(420, 23);
            sourceTextBox.TabIndex = 0;
            sourceTextBox.Leave += new EventHandler(SourceTextBox_Leave);
            targetTextBox.Location = new System.Drawing.Point(139, 56);
            targetTextBox.Name = TextResources.GetString76();
            targetTextBox.Size = new System.Drawing.Size(420, 23);
            targetTextBox.TabIndex = 2;
            sourceLabel.AutoSize = true;
            sourceLabel.Location = new System.Drawing.Point(22, 30);
            sourceLabel.Name = TextResources.GetString36();
            sourceLabel.Size = new System.Drawing.Size(111, 15);
            sourceLabel.TabIndex = 7;
            sourceLabel.Text = TextResources.GetString77();
            targetLabel.AutoSize = true;
            targetLabel.Location = new System.Drawing.Point(27, 60);
            targetLabel.Name = TextResources.GetString39();
            targetLabel.Size = new System.Drawing.Size(106, 15);
            targetLabel.TabIndex = 8;
            targetLabel.Text = TextResources.GetString78();
            browseSourceButton.Location = new System.Drawing.Point(565, 27);
            browseSourceButton.Name = TextResources.GetString79();
            browseSourceButton.Size = new System.Drawing.Size(75, 23);
            browseSourceButton.TabIndex = 1;
            browseSourceButton.Text = TextResources.GetString80();
            browseSourceButton.UseVisualStyleBackColor = true;
            browseSourceButton.Click += new EventHandler(BrowseSourceButton_Click);
            browseTargetButton.Location = new System.Drawing.Point(565, 56);
            browseTargetButton.Name = TextResources.GetString81();
            browseTargetButton.Size = new System.Drawing.Size(75, 23);
            browseTargetButton.TabIndex = 3;
            browseTargetButton.Text = TextResources.GetString80();
            browseTargetButton.UseVisualStyleBackColor = true;
            browseTargetButton.Click += new EventHandler(BrowseTargetButton_Click);
            startButton.Location = new System.Drawing.Point(104, 112);
            startButton.Name = TextResources.GetString82();
            startButton.Size = new System.Drawing.Size(145, 43);
            startButton.TabIndex = 4;
            startButton.Text = TextResources.GetString83();
            startButton.UseVisualStyleBackColor = true;
            startButton.Click += new EventHandler(StartButton_Click);
            stopButton.Enabled = false;
            stopButton.Location = new System.Drawing.Point(255, 112);
            stopButton.Name = TextResources.GetString84();
            stopButton.Size = new System.Drawing.Size(145, 43);
            stopButton.TabIndex = 5;
            stopButton.Text = TextResources.GetString72();
            stopButton.UseVisualStyleBackColor = true;
            stopButton.Click += new EventHandler(StopButton_Click);
            closeButton.CausesValidation = false;
            closeButton.Location = new System.Drawing.Point(406, 112);
            closeButton.Name = TextResources.GetString27();
            closeButton.Size = new System.Drawing.Size(145, 43);
            closeButton.TabIndex = 6;
            closeButton.Text = TextResources.GetString28();
            closeButton.UseVisualStyleBackColor = true;
            closeButton.Click += new EventHandler(CloseButton_Click);
            progressBar.Location = new System.Drawing.Point(22, 175);
            progressBar.Name = TextResources.GetString85();
            progressBar.Size = new System.Drawing.Size(618, 23);
            progressBar.TabIndex = 9;
            statusLabel.AutoSize = true;
            statusLabel.Location = new System.Drawing.Point(22, 201);
            statusLabel.Name = TextResources.GetString86();
            statusLabel.Size = new System.Drawing.Size(39, 15);
            statusLabel.TabIndex = 10;
            statusLabel.Text = TextResources.GetString87();
            AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(675, 228);
            Controls.Add(statusLabel);
            Controls.Add(progressBar);
            Controls.Add(closeButton);
            Controls.Add(stopButton);
            Controls.Add(startButton);
            Controls.Add(browseTargetButton);
            Controls.Add(browseSourceButton);
            Controls.Add(targetLabel);
            Controls.Add(sourceLabel);
            Controls.Add(targetTextBox);
            Controls.Add(sourceTextBox);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = TextResources.GetString88();
            ShowInTaskbar = false;
            StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            Text = TextResources.GetString89();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
