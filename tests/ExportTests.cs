/*
 * Tests that drive frmObjectDialogExport with the pmrep program under stubs, then check what the
 * dialog writes back into clsExportInfo. Each test gets its own output directory, and the sample
 * export is named through an environment variable before any export runs. Export answers the
 * dialog once its close button reads Close, records the error label, and returns the modal result.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using iValidator.Core.Informatica;
using Xunit;

namespace iValidator.Core.Tests
{
    /// <summary>
    /// frmObjectDialogExport running the pmrep stand-in in stubs/ over the example export.
    /// </summary>
    public class ExportTests
    {
        /// <summary>
        /// The GUID gives each test instance its own directory, and xUnit makes a new instance for
        /// each test.
        /// </summary>
        private readonly string _exportPath = Path.Combine(TestHost.Dir, "export." + Guid.NewGuid());

        public ExportTests()
        {
            TestHost.Init();
            Environment.SetEnvironmentVariable("PMREP_STANDIN_REPOSITORY", TestHost.SampleExport);
        }

        private DialogResult Export(clsExportInfo info, string repositoryService, out string errors)
        {
            clsRepositoryInfo repository = new clsRepositoryInfo();
            // The path climbs four levels from the test binaries to the stubs folder.
            repository.PmRepExe = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../stubs/pmrep"));
            repository.RepositoryService = repositoryService;
            repository.Domain = "Domain_Dev";
            repository.UserId = "dev";
            repository.Password = "secret";
            // ExportPath is overwritten here, so callers need not set it.
            info.ExportPath = _exportPath;

            string shown = null;
            using (frmObjectDialogExport f = new frmObjectDialogExport(info, repository))
            {
                // The second delegate holds the handler back until btnClose reads Close; only then
                // is lblErrors read and the dialog closed.
                TestHost.OnDialog<frmObjectDialogExport>(d =>
                {
                    shown = TestHost.Find<Label>(d, "lblErrors").Text;
                    TestHost.Find<Button>(d, "btnClose").PerformClick();
                }, d => TestHost.Find<Button>(d, "btnClose").Text == "Close");
                DialogResult result = f.ShowDialog();
                // errors is assigned after ShowDialog returns, because the handler fills shown
                // while the dialog is open.
                errors = shown;
                return result;
            }
        }

        [Fact]
        public void SelectedObjectsAreExported()
        {
            clsExportInfo info = new clsExportInfo();
            info.Items.Add(new clsExportItem("SALES", "mapping", "m_load_customers"));
            info.Items.Add(new clsExportItem("SALES", "source", "SRC_DB.CUSTOMERS"));
            info.Items.Add(new clsExportItem("SALES", "task.Command", "cmd_archive_customers"));
            string errors;

            Assert.Equal(DialogResult.OK, Export(info, "REP_DEV", out errors));
            Assert.Equal("", errors);
            Assert.All(info.Items, i => Assert.True(i.IsExportSuccess));
            // Files are laid out as ExportPath, repository, folder, a capitalised plural type
            // group, then the object name with .xml; Replace turns backslashes into slashes before
            // comparing.
            Assert.Equal(Path.Combine(_exportPath, "REP_DEV", "SALES", "Mappings", "m_load_customers.xml"), info.Items[0].ExportFile.Replace('\\', '/'));
            Assert.Equal(Path.Combine(_exportPath, "REP_DEV", "SALES", "Sources", "SRC_DB.CUSTOMERS.xml"), info.Items[1].ExportFile.Replace('\\', '/'));

            // Each file holds only its own object: the mapping file has no sources and the source
            // file has no mappings.
            clsInfFolder mapping = new clsInfFile(info.Items[0].ExportFile).Repositories["REP_DEV"].Folders["SALES"];
            Assert.Equal(new[] { "M_LOAD_CUSTOMERS" }, mapping.Mappings.Keys);
            Assert.Empty(mapping.Sources);
            clsInfFolder source = new clsInfFile(info.Items[1].ExportFile).Repositories["REP_DEV"].Folders["SALES"];
            Assert.Equal(new[] { "SRC_DB.CUSTOMERS" }, source.Sources.Keys);
            Assert.Empty(source.Mappings);
            // Type task.Command is filed under Tasks, and the exported task's Type is Command.
            Assert.Equal(Path.Combine(_exportPath, "REP_DEV", "SALES", "Tasks", "cmd_archive_customers.xml"), info.Items[2].ExportFile.Replace('\\', '/'));
            Assert.Equal("Command", new clsInfFile(info.Items[2].ExportFile).Repositories["REP_DEV"].Folders["SALES"].Tasks.Values.Single().Type);
        }

        [Fact]
        public void MissingObjectIsAFailure()
        {
            clsExportInfo info = new clsExportInfo();
            info.Items.Add(new clsExportItem("SALES", "workflow", "wf_missing"));
            string errors;

            // A missing object gives Cancel, a failed item and a failure count in the label.
            Assert.Equal(DialogResult.Cancel, Export(info, "REP_DEV", out errors));
            Assert.False(info.Items[0].IsExportSuccess);
            Assert.Equal("1 Export Failures", errors);
        }

        [Fact]
        public void WholeFolderIsExported()
        {
            clsExportInfo info = new clsExportInfo();
            info.IsExportEntireFolder = true;
            info.ExportEntireFolderName = "SALES";
            info.Items.Add(new clsExportItem("SALES", "mapping", "m_load_customers"));
            string errors;

            Assert.Equal(DialogResult.OK, Export(info, "REP_DEV", out errors));
            // A whole-folder export replaces the caller's items with a single folder item.
            clsExportItem item = info.Items.Single();
            Assert.Equal("folder", item.ObjectType);
            Assert.True(item.IsExportSuccess);
            // The file name is repository and folder joined by underscores, followed by runs of
            // eight and six digits.
            Assert.Matches(@"/REP_DEV/SALES/REP_DEV_SALES_\d{8}_\d{6}\.xml$", item.ExportFile.Replace('\\', '/'));
            Assert.Equal("wf_load_customers", new clsInfFile(item.ExportFile).PrimaryObject.Name);
        }

        [Fact]
        public void UnknownRepositoryIsAConnectionError()
        {
            clsExportInfo info = new clsExportInfo();
            info.Items.Add(new clsExportItem("SALES", "mapping", "m_load_customers"));
            string errors;

            // An unknown repository service sets IsConnectError and leaves ExportFile null, rather
            // than counting failures.
            Assert.Equal(DialogResult.Cancel, Export(info, "REP_OTHER", out errors));
            Assert.True(info.IsConnectError);
            Assert.False(info.Items[0].IsExportSuccess);
            Assert.Null(info.Items[0].ExportFile);
            Assert.Equal("Repository Connection Error", errors);
        }
    }
}
