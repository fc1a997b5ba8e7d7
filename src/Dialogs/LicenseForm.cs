/*
 * Shows whether the program is registered and lets the user register by entering a name and a
 * code. On Load it shows the Major.Minor version and calls UpdateLicenseDisplay, which switches
 * between a read-only licensed view and an editable trial view based on LicenseChecker.IsLicensed
 * and the saved settings. RegisterButton_Click accepts an entry only when the trimmed code equals
 * the code LicenseChecker computes from the trimmed name. It then saves both to the application
 * settings, redraws this form and retitles an open MainForm. Two link labels open a resource URL
 * and a prefilled mailto message through the shell.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;
using Resources.Text;

namespace Dialogs
{
    /// <summary>
    /// Keeps no state of its own; the license name and code live in the application settings.
    /// </summary>
    public class LicenseForm : Form
    {
        private IContainer components;
        private Button registerButton;
        private TextBox nameTextBox;
        private TextBox codeTextBox;
        private Button closeButton;
        private Label statusLabel;
        private Label trialLabel;
        private Label nameLabel;
        private Label codeLabel;
        private Label titleLabel;
        private Label versionLabel;
        private LinkLabel purchaseLinkLabel;
        private LinkLabel contactLinkLabel;
        private Label purchaseLabel;
        private Label contactLabel;

        // =========================================================
        // 建構子：初始化 UI
        // =========================================================
        public LicenseForm()
        {
            InitializeComponent();
        }

        // =========================================================
        // Core UI Logic：依 license state 切換授權資訊與輸入欄位的顯示
        // =========================================================
        private void UpdateLicenseDisplay()
        {
            // 如果已成功註冊，顯示授權資訊
            string licenseName = PhotoSurveyor.Properties.Settings.Default.LicenseName;
            // Both values are read before the check and only displayed, never verified here.
            string licenseCode = PhotoSurveyor.Properties.Settings.Default.LicenseCode;

            // The choice of view rests solely on what LicenseChecker reports.
            if (LicenseChecker.IsLicensed())
            {
                // 已註冊 UI：顯示綠字授權成功、輸入框唯讀、隱藏註冊按鈕
                Text = TextResources.GetString0();
                // Mnemonic processing is off so an ampersand in the registered name shows
                // literally instead of underlining the next letter.
                statusLabel.UseMnemonic = false;
                statusLabel.Text = TextResources.GetString1() + licenseName;
                statusLabel.ForeColor = System.Drawing.Color.Green;
                trialLabel.Visible = false;
                nameTextBox.Text = licenseName;
                codeTextBox.Text = licenseCode;
                nameTextBox.ReadOnly = true;
                codeTextBox.ReadOnly = true;
                // With both boxes read-only and the button hidden, this form offers no way to
                // register again.
                registerButton.Visible = false;
            }
            else
            {
                // 試用版 UI：顯示試用與輸入框
                Text = TextResources.GetString2();
                statusLabel.UseMnemonic = false;
                statusLabel.Text = TextResources.GetString3();
                statusLabel.ForeColor = System.Drawing.Color.Black;
                trialLabel.Visible = true;
                trialLabel.Text = TextResources.GetString4();
                trialLabel.ForeColor = System.Drawing.Color.Red;
                // Both boxes get the same resource text, replacing anything typed before.
                nameTextBox.Text = TextResources.GetString5();
                codeTextBox.Text = TextResources.GetString5();
                nameTextBox.ReadOnly = false;
                codeTextBox.ReadOnly = false;
                registerButton.Visible = true;
            }
        }

        // =========================================================
        // UI Event: 處理註冊按鈕
        // - 驗證輸入的序號
        // - 如果成功:寫入 configuration，refresh 此視窗與主視窗 UI 顯示
        // - 如果失敗:顯示錯誤訊息
        // =========================================================
        private void RegisterButton_Click(object sender, EventArgs e)
        {
            // Surrounding whitespace is dropped from both inputs before comparing and before
            // saving.
            var name = nameTextBox.Text.Trim();
            var code = codeTextBox.Text.Trim();
            var expectedCode = LicenseChecker.ComputeLicenseCode(name);

            // The string comparison is exact and case-sensitive, and an empty name is refused even
            // when the code matches the code computed for it.
            if (code == expectedCode && !string.IsNullOrEmpty(name))
            {
                PhotoSurveyor.Properties.Settings.Default.LicenseName = name;
                PhotoSurveyor.Properties.Settings.Default.LicenseCode = code;
                // Saving persists the values, so later starts read them back in
                // UpdateLicenseDisplay.
                PhotoSurveyor.Properties.Settings.Default.Save();

                MessageBox.Show(TextResources.GetString6(), TextResources.GetString7());
                // Redraws from the settings just saved; the view shown still depends on
                // LicenseChecker.IsLicensed.
                UpdateLicenseDisplay(); // Refresh this form's UI

                // Notify main form to update its title
                MainForm? mainForm = Application.OpenForms.OfType<MainForm>().FirstOrDefault();
                // Only the first open MainForm is retitled; with none open, registration still
                // succeeds and this step is skipped.
                if (mainForm != null)
                {
                    mainForm.Text = TextResources.GetString8() + name + TextResources.GetString9();
                }
            }
            else
            {
                MessageBox.Show(TextResources.GetString10(), TextResources.GetString11());
            }
        }

        // =========================================================
        // UI Event: 頁面初始化，取得並顯示系統版本號，處理授權顯示
        // =========================================================
        private void LicenseForm_Load(object sender, EventArgs e)
        {
            var version = new Version(Application.ProductVersion);
            versionLabel.Text = TextResources.GetString12() + version.Major + TextResources.GetString13() + version.Minor; // Major.Minor
            UpdateLicenseDisplay();
        }

        // =========================================================
        // UI Event: 關閉視窗
        // =========================================================
        private void CloseButton_Click(object sender, EventArgs e)
        {
            Close();
        }

        // =========================================================
        // UI Event: 處理購買 LinkLabel 連結點擊事件，取得 URL 並使用系統預設瀏覽器開啟
        // =========================================================
        private void PurchaseLinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                string url = TextResources.GetString14();
                ProcessStartInfo startInfo = new ProcessStartInfo
                {
                    FileName = url,
                    UseShellExecute = true // 必須設為 true，才會用系統預設瀏覽器開啟
                };
                // LinkVisited is set only after Process.Start returns without throwing.
                Process.Start(startInfo);

                // 標示為已造訪以改變顏色
                purchaseLinkLabel.LinkVisited = true;
            }
            catch (System.Exception ex)
            {
                MessageBox.Show(TextResources.GetString15() + ex.Message,
                            TextResources.GetString11(), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        // =========================================================
        // 焦點設定在確認(關閉)按鈕
        // =========================================================
        private void LicenseForm_Shown(object sender, EventArgs e)
        {
            // Shown fires after Load once the form is visible, so this overrides the tab-order
            // first focus, which would otherwise land on registerButton or a text box.
            closeButton.Focus();
        }

        // =========================================================
        // UI Event: 處理 contact 連結點擊，開啟內附程式版本號的 E-Mail 模板
        // =========================================================
        private void ContactLinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // 1. 抓取當前程式版號
            var version = new Version(Application.ProductVersion);
            string versionText = TextResources.GetString12() + version.Major + TextResources.GetString13() + version.Minor; // Major.Minor;

            // 2. 設定收件者與主旨
            string recipient = TextResources.GetString16();
            // Only subject and body are escaped for the mailto URI; the recipient and the
            // separator pieces are inserted as they are.
            string subject = Uri.EscapeDataString(TextResources.GetString17());

            // 3. 設定預填內文，並做了 URL 編碼以防特殊符號亂碼
            string body = Uri.EscapeDataString(TextResources.GetString18() + versionText);

            // 4. 組合 mailto 連結
            string mailto = $"{TextResources.GetString19()}{recipient}{TextResources.GetString20()}{subject}{TextResources.GetString21()}{body}";

            try
            {
                ProcessStartInfo startInfo = new ProcessStartInfo
                {
                    FileName = mailto,
                    UseShellExecute = true // 必須為 true 才能呼叫郵件程式
                };
                // A failure to start a mail handler surfaces as the exception below, shown without
                // a caption.
                Process.Start(startInfo);
            }
            catch (System.Exception ex)
            {
                MessageBox.Show(TextResources.GetString22() + ex.Message);
            }
        }

        // =========================================================
        // 資源釋放
        // =========================================================
        protected override void Dispose(bool disposing)
        {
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
            registerButton = new Button();
            nameTextBox = new TextBox();
            codeTextBox = new TextBox();
            closeButton = new Button();
            statusLabel = new Label();
            trialLabel = new Label();
            nameLabel = new Label();
            codeLabel = new Label();
            titleLabel = new Label();
            versionLabel = new Label();
            purchaseLinkLabel = new LinkLabel();
            contactLinkLabel = new LinkLabel();
            purchaseLabel = new Label();
            contactLabel = new Label();
            SuspendLayout();

            registerButton.Location = new System.Drawing.Point(183, 301);
            registerButton.Name = TextResources.GetString23();
            registerButton.Size = new System.Drawing.Size(149, 40);
            registerButton.TabIndex = 0;
            registerButton.Text = TextResources.GetString24();
            registerButton.UseVisualStyleBackColor = true;
            registerButton.Click += new EventHandler(RegisterButton_Click);

            nameTextBox.Location = new System.Drawing.Point(11, 204);
            nameTextBox.Name = TextResources.GetString25();
            nameTextBox.Size = new System.Drawing.Size(491, 23);
            nameTextBox.TabIndex = 1;

            codeTextBox.Location = new System.Drawing.Point(12, 248);
            codeTextBox.Name = TextResources.GetString26();
            codeTextBox.Size = new System.Drawing.Size(491, 23);
            codeTextBox.TabIndex = 2;

            closeButton.Location = new System.Drawing.Point(183, 347);
            closeButton.Name = TextResources.GetString27();
            closeButton.Size = new System.Drawing.Size(149, 42);
            closeButton.TabIndex = 3;
            closeButton.Text = TextResources.GetString28();
            closeButton.UseVisualStyleBackColor = true;
            closeButton.Click += new EventHandler(CloseButton_Click);

            statusLabel.AutoSize = true;
            statusLabel.Location = new System.Drawing.Point(12, 125);
            statusLabel.Name = TextResources.GetString29();
            statusLabel.Size = new System.Drawing.Size(91, 15);
            statusLabel.TabIndex = 4;
            statusLabel.Text = TextResources.GetString29();

            trialLabel.Location = new System.Drawing.Point(12, 140);
            trialLabel.Name = TextResources.GetString30();
            trialLabel.Size = new System.Drawing.Size(490, 41);
            trialLabel.TabIndex = 5;
            trialLabel.Text = TextResources.GetString30();

            nameLabel.AutoSize = true;
            nameLabel.Location = new System.Drawing.Point(12, 186);
            nameLabel.Name = TextResources.GetString31();
            nameLabel.Size = new System.Drawing.Size(309, 15);
            nameLabel.TabIndex = 6;
            nameLabel.Text = TextResources.GetString32();

            codeLabel.AutoSize = true;
            codeLabel.Location = new System.Drawing.Point(11, 230);
            codeLabel.Name = TextResources.GetString33();
            codeLabel.Size = new System.Drawing.Size(71, 15);
            codeLabel.TabIndex = 7;
            codeLabel.Text = TextResources.GetString34();

            titleLabel.AutoSize = true;
            titleLabel.Font = new System.Drawing.Font(TextResources.GetString35(), 20.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            titleLabel.Location = new System.Drawing.Point(159, 9);
            titleLabel.Name = TextResources.GetString36();
            titleLabel.Size = new System.Drawing.Size(191, 37);
            titleLabel.TabIndex = 8;
            titleLabel.Text = TextResources.GetString37();
            titleLabel.TextAlign = System.Drawing.ContentAlignment.TopCenter;

            versionLabel.AutoSize = true;
            versionLabel.Location = new System.Drawing.Point(230, 46);
            versionLabel.Name = TextResources.GetString38();
            versionLabel.Size = new System.Drawing.Size(38, 15);
            versionLabel.TabIndex = 9;
            versionLabel.Text = TextResources.GetString39();
            versionLabel.TextAlign = System.Drawing.ContentAlignment.TopCenter;

            purchaseLinkLabel.AutoSize = true;
            purchaseLinkLabel.Location = new System.Drawing.Point(55, 80);
            purchaseLinkLabel.Name = TextResources.GetString40();
            purchaseLinkLabel.Size = new System.Drawing.Size(174, 15);
            purchaseLinkLabel.TabIndex = 10;
            purchaseLinkLabel.TabStop = true;
            purchaseLinkLabel.Text = TextResources.GetString14();
            purchaseLinkLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            purchaseLinkLabel.VisitedLinkColor = System.Drawing.Color.Blue;
            purchaseLinkLabel.LinkClicked += new LinkLabelLinkClickedEventHandler(PurchaseLinkLabel_LinkClicked);

            contactLinkLabel.AutoSize = true;
            contactLinkLabel.Location = new System.Drawing.Point(55, 95);
            contactLinkLabel.Name = TextResources.GetString41();
            contactLinkLabel.Size = new System.Drawing.Size(156, 15);
            contactLinkLabel.TabIndex = 11;
            contactLinkLabel.TabStop = true;
            contactLinkLabel.Text = TextResources.GetString16();
            contactLinkLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            contactLinkLabel.VisitedLinkColor = System.Drawing.Color.Blue;
            contactLinkLabel.LinkClicked += new LinkLabelLinkClickedEventHandler(ContactLinkLabel_LinkClicked);

            purchaseLabel.AutoSize = true;
            purchaseLabel.Location = new System.Drawing.Point(12, 80);
            purchaseLabel.Name = TextResources.GetString39();
            purchaseLabel.Size = new System.Drawing.Size(37, 15);
            purchaseLabel.TabIndex = 12;
            purchaseLabel.Text = TextResources.GetString42();

            contactLabel.AutoSize = true;
            contactLabel.Location = new System.Drawing.Point(10, 95);
            contactLabel.Name = TextResources.GetString43();
            contactLabel.Size = new System.Drawing.Size(39, 15);
            contactLabel.TabIndex = 13;
            contactLabel.Text = TextResources.GetString44();

            AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(521, 407);
            Controls.Add(contactLabel);
            Controls.Add(purchaseLabel);
            Controls.Add(contactLinkLabel);
            Controls.Add(purchaseLinkLabel);
            Controls.Add(versionLabel);
            Controls.Add(titleLabel);
            Controls.Add(codeLabel);
            Controls.Add(nameLabel);
            Controls.Add(trialLabel);
            Controls.Add(statusLabel);
            Controls.Add(closeButton);
            Controls.Add(codeTextBox);
            Controls.Add(nameTextBox);
            Controls.Add(registerButton);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = TextResources.GetString45();
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            Text = TextResources.GetString45();
            Load += new EventHandler(LicenseForm_Load);
            Shown += new EventHandler(LicenseForm_Shown);
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
