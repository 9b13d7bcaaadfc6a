/*
 * xUnit tests of clsAppSettings persistence and of two dialogs. The settings tests show that
 * values round-trip, that a value never set reads as its default, and that writes made while
 * IsImmediateExecute is false stay invisible until it is set true again.
 */
using System.Windows.Forms;
using Xunit;

namespace iValidator.Core.Tests
{
    public class AppTests
    {
        public AppTests()
        {
            // Runs before every test, since xUnit builds a new instance for each test.
            TestHost.Init();
        }

        [Fact]
        public void SettingsReadBackAndDefault()
        {
            // The apostrophe and backslashes check that text values are stored and read back
            // unaltered.
            clsAppSettings.Application_ExportFolder = "C:\\O'Neil's exports";
            clsAppSettings.Application_CopySpecialFixedWidthIsRowNumbers = true;
            // A fractional value checks that the stored decimal round-trips exactly.
            clsAppSettings.Application_CopySpecialFixedWidthWrapLength = 12.5m;

            Assert.Equal("C:\\O'Neil's exports", clsAppSettings.Application_ExportFolder);
            Assert.True(clsAppSettings.Application_CopySpecialFixedWidthIsRowNumbers);
            Assert.Equal(12.5m, clsAppSettings.Application_CopySpecialFixedWidthWrapLength);
            // 650 is what this width reads when nothing in the test has set it.
            Assert.Equal(650, clsAppSettings.Form_frmSelectInstancePorts_Width);
        }

        [Fact]
        public void SettingsQueuedUntilImmediateExecute()
        {
            clsAppSettings.Application_DiagramFolder = "before";
            clsAppSettings.IsImmediateExecute = false;
            clsAppSettings.Application_DiagramFolder = "after";
            Assert.Equal("before", clsAppSettings.Application_DiagramFolder);
            clsAppSettings.IsImmediateExecute = true;
            Assert.Equal("after", clsAppSettings.Application_DiagramFolder);
        }

        [Fact]
        public void CopySpecialCopiesFixedWidthAndSavesOptions()
        {
            // Starting from HTML shows that pressing OK is what changed the saved format.
            clsAppSettings.Application_CopySpecialFormat = "HTML";
            TestHost.WithGrid(grid =>
            {
                TestHost.OnDialog<frmCopySpecial>(f =>
                {
                    TestHost.Find<RadioButton>(f, "rbFixedWidth").Checked = true;
                    TestHost.Find<CheckBox>(f, "chkWrapColumnText").Checked = false;
                    TestHost.Find<CheckBox>(f, "chkColumnDividers").Checked = true;
                    TestHost.Find<CheckBox>(f, "chkRowDividers").Checked = false;
                    TestHost.Find<CheckBox>(f, "chkRowNumbers").Checked = false;
                    TestHost.Find<Button>(f, "btnOK").PerformClick();
                });
                // usrShowCopySpecial opens the dialog; the handler registered above then picks
                // fixed width with only column dividers and clicks OK.
                grid.usrShowCopySpecial();

                // With wrapping off the dialog passes length 0, so the clipboard must equal the
                // unwrapped text with column dividers only.
                Assert.Equal(grid.usrDataTableToString(0, true, false, false).ToString(), Clipboard.GetText());
                Assert.Contains("|abcdefghijkl|", Clipboard.GetText());
            });
            Assert.NotEqual("HTML", clsAppSettings.Application_CopySpecialFormat);
            Assert.True(clsAppSettings.Application_CopySpecialFixedWidthIsColumnDividers);
            Assert.False(clsAppSettings.Application_CopySpecialFixedWidthIsWrapColumnText);
        }

        [Fact]
        public void ObjectDialogShowsWithRepositories()
        {
            using (frmObjectDialog f = new frmObjectDialog(true))
            {
                f.Show();
                Application.DoEvents();
                // The repository list is checked only after Show and DoEvents have let the form
                // load.
                Assert.Equal(3, TestHost.Find<ComboBox>(f, "cboNavigatorRepository").Items.Count);
                Assert.NotNull(TestHost.Find<Button>(f, "btnReload").Image);
            }
        }
    }
}
