/*
 * Builds the main window, titles it once at construction from the stored license state, and opens
 * the batch conversion and license dialogs modally from its two menu items.
 */
using System;
using System.Windows.Forms;
using PhotoSurveyor.Properties;
using Resources.Text;

namespace Dialogs
{
    /// <summary>
    /// Main window. Its title shows the license state, and its menu opens the batch conversion
    /// and license dialogs.
    /// </summary>
    public class MainForm : Form
    {
        /// <summary>
        /// Created and filled in InitializeComponent, and also set as MainMenuStrip, through which
        /// the tests reach the two items.
        /// </summary>
        private MenuStrip menuStrip;
        private ToolStripMenuItem batchConvertMenuItem;
        private ToolStripMenuItem licenseMenuItem;

        // =========================================================
        // 建構子：初始化 UI，依 license state 設定標題
        // =========================================================
        public MainForm()
        {
            // The controls are built before the title is chosen. With no valid license the title
            // is GetString37; otherwise it is GetString8, the stored name, then GetString9.
            InitializeComponent();
            // The licensed title is built the same way LicenseForm sets it after registering.
            Text = LicenseChecker.IsLicensed()
                ? TextResources.GetString8() + Settings.Default.LicenseName + TextResources.GetString9()
                : TextResources.GetString37();
        }

        // =========================================================
        // UI Event: 開啟批次轉換視窗
        // =========================================================
        private void BatchConvertMenuItem_Click(object sender, EventArgs e)
        {
            // The using block disposes the dialog once ShowDialog returns, so each click builds a
            // fresh BatchConvertForm with its fields at their initial values.
            using (BatchConvertForm form = new BatchConvertForm())
            {
                // Modal with this window as owner: the call blocks until the dialog is closed.
                form.ShowDialog(this);
            }
        }

        // =========================================================
        // UI Event: 開啟授權視窗
        // =========================================================
        private void LicenseMenuItem_Click(object sender, EventArgs e)
        {
            // Same pattern as the batch dialog: a new LicenseForm for each click, disposed as soon
            // as it closes.
            using (LicenseForm form = new LicenseForm())
            {
                form.ShowDialog(this);
            }
        }

        // =========================================================
        // 初始化 UI 元件
        // =========================================================
        private void InitializeComponent()
        {
            menuStrip = new MenuStrip();
            batchConvertMenuItem = new ToolStripMenuItem();
            licenseMenuItem = new ToolStripMenuItem();
            menuStrip.SuspendLayout();
            SuspendLayout();

            batchConvertMenuItem.Text = TextResources.GetString89();
            batchConvertMenuItem.Click += new EventHandler(BatchConvertMenuItem_Click);

            licenseMenuItem.Text = TextResources.GetString45();
            licenseMenuItem.Click += new EventHandler(LicenseMenuItem_Click);

            menuStrip.Items.AddRange(new ToolStripItem[] { batchConvertMenuItem, licenseMenuItem });

            AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(675, 400);
            Controls.Add(menuStrip);
            MainMenuStrip = menuStrip;
            StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            menuStrip.ResumeLayout(false);
            menuStrip.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
