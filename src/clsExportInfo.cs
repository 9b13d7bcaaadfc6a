using System.Collections.Generic;

namespace iValidator.Core
{
    /// <summary>
    /// What frmObjectDialog asks frmObjectDialogExport to export, and what came of it.
    /// </summary>
    public class clsExportInfo
    {
        public string ExportPath { get; set; }
        public bool IsExportEntireFolder { get; set; }
        public string ExportEntireFolderName { get; set; }
        public bool IsConnectError { get; set; }
        public List<clsExportItem> Items { get; } = new List<clsExportItem>();
    }

    /// <summary>
    /// One repository object to export; the export dialog fills ExportFile and IsExportSuccess.
    /// </summary>
    public class clsExportItem
    {
        public clsExportItem(string folder, string objectType, string objectName)
        {
            ObjectFolder = folder;
            ObjectType = objectType;
            ObjectName = objectName;
        }

        public string ObjectFolder { get; private set; }
        public string ObjectType { get; private set; }
        public string ObjectName { get; private set; }
        public string ExportFile { get; set; }
        public bool IsExportSuccess { get; set; }
    }
}
