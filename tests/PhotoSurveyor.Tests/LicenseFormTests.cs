/*
 * Tests the license dialog and LicenseChecker against isolated user settings. It covers the trial
 * view shown on load, the refusal of bad registrations without storing anything, and failing link
 * clicks reported in a message box. It also covers the format and normalization of generated
 * codes.
 */
using System;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Dialogs;
using PhotoSurveyor.Properties;
using Resources.Text;
using Xunit;

namespace PhotoSurveyor.Tests
{
    public class LicenseFormTests
    {
        public LicenseFormTests() => Ui.IsolateSettings();

        /// <summary>
        /// Show raises the Load event, so the labels checked below are filled before the test reads
        /// them.
        /// </summary>
        private static LicenseForm Load()
        {
            var form = new LicenseForm();
            form.Show();
            return form;
        }

        [Fact]
        public void LoadShowsTrialViewAndVersion()
        {
            using (LicenseForm form = Load())
            {
                Version version = typeof(LicenseForm).Assembly.GetName().Version;
                Assert.Equal(TextResources.GetString12() + version.Major + "." + version.Minor, Ui.Field<Label>(form, "versionLabel").Text);
                Assert.Equal(TextResources.GetString2(), form.Text);
                Assert.Equal(TextResources.GetString3(), Ui.Field<Label>(form, "statusLabel").Text);
                Assert.True(Ui.Field<Label>(form, "trialLabel").Visible);
                Assert.False(Ui.Field<TextBox>(form, "nameTextBox").ReadOnly);
                Assert.False(Ui.Field<TextBox>(form, "codeTextBox").ReadOnly);
                Assert.True(Ui.Field<Button>(form, "registerButton").Visible);
            }
        }

        /// <summary>
        /// A blank name with no code must be refused as well, not just a code that does not match
        /// the name.
        /// </summary>
        [Theory]
        [InlineData("Alice", "AAAAA-AAAAA-AAAAA-AAAAA-AAAAA")]
        [InlineData("   ", "")]
        public void RegisterRefusesWrongCodeOrBlankNameAndStoresNothing(string name, string code)
        {
            using (LicenseForm form = Load())
            {
                Ui.Field<TextBox>(form, "nameTextBox").Text = name;
                Ui.Field<TextBox>(form, "codeTextBox").Text = code;

                var captions = Ui.AnsweringMessageBoxes(() => Ui.Handler(form, "RegisterButton_Click"));

                Assert.Equal(new[] { TextResources.GetString11() }, captions);
                Assert.Equal("", Settings.Default.LicenseName);
                Assert.Equal("", Settings.Default.LicenseCode);
                Assert.True(Ui.Field<Button>(form, "registerButton").Visible);
            }
        }

        [Fact]
        public void LinksThatTheShellCannotOpenShowAnErrorInsteadOfFailing()
        {
            using (LicenseForm form = Load())
            {
                // Mono cannot shell-execute a link, so each click ends in the dialog's own catch.
                var captions = Ui.AnsweringMessageBoxes(() =>
                {
                    Ui.Handler(form, "PurchaseLinkLabel_LinkClicked");
                    Ui.Handler(form, "ContactLinkLabel_LinkClicked");
                });

                // The purchase link's failure gives the GetString11 caption, while the contact
                // link's box has an empty caption.
                Assert.Equal(new[] { TextResources.GetString11(), "" }, captions);
                // The link is not marked visited when opening it fails.
                Assert.False(Ui.Field<LinkLabel>(form, "purchaseLinkLabel").LinkVisited);
            }
        }

        [Theory]
        [InlineData("", "AAAAA-AAAAA-AAAAA-AAAAA-AAAAA")]
        [InlineData("Alice", "AAAAA-AAAAA-AAAAA-AAAAA-AAAAA")]
        public void BlankOrMismatchedStoredPairIsNotLicensed(string name, string code)
        {
            Settings.Default.LicenseName = name;
            Settings.Default.LicenseCode = code;
            try
            {
                Assert.False(LicenseChecker.IsLicensed());
            }
            finally
            {
                // Reload discards the unsaved values set above, so later tests see the stored
                // state.
                Settings.Default.Reload();
            }
        }

        [Fact]
        public void CodeIsFiveBase32GroupsAndIgnoresCaseAndSurroundingSpaces()
        {
            string code = LicenseChecker.ComputeLicenseCode("Alice");
            string separator = Regex.Escape(TextResources.GetString223());

            // Twenty-five code characters in five groups of five, joined by GetString223.
            Assert.Matches("^[A-Z2-7]{5}(" + separator + "[A-Z2-7]{5}){4}$", code);
            // The name is trimmed and compared without regard to case before the code is computed.
            Assert.Equal(code, LicenseChecker.ComputeLicenseCode("  aLICE "));
            Assert.NotEqual(code, LicenseChecker.ComputeLicenseCode("Bob"));
            // A blank name yields an empty string rather than a code.
            Assert.Equal("", LicenseChecker.ComputeLicenseCode("  "));
        }
    }
}
