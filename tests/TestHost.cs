using System;
using System.Data;
using System.IO;
using System.Text;
using System.Windows.Forms;
using iValidator.Core.Informatica;
using iValidator.Core.Rules;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace iValidator.Core.Tests
{
    /// <summary>
    /// Does a host program's set-up once: title, settings in a temporary folder, the shipped rules.
    /// </summary>
    internal static class TestHost
    {
        public static readonly string Dir = Path.Combine(Path.GetTempPath(), "iValidatorTests." + Guid.NewGuid());

        static TestHost()
        {
            clsApp.AppTitle = "iValidator Tests";
            clsAppSettings.Application_DataFolder = Dir;
            clsAppSettings.Initialize();
            clsApp.Rules3 = new clsRules3(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Rules", "iValidatorRules.xml"));
        }

        public static string SampleExport
        {
            get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "sample_export.xml"); }
        }

        /// <summary>
        /// Loads a one-repository, one-folder export (repository R, folder SALES) around the given
        /// folder content.
        /// </summary>
        public static clsInfFile LoadFolder(string folderXml)
        {
            return new clsInfFile(new StringBuilder("<POWERMART CREATION_DATE=\"12/01/2026\"><REPOSITORY NAME=\"R\">" +
                "<FOLDER NAME=\"SALES\" SHARED=\"NOTSHARED\">" + folderXml + "</FOLDER></REPOSITORY></POWERMART>"));
        }

        public static void Init() { }

        /// <summary>
        /// Populates a node and every node below it, as a host does when each is expanded.
        /// </summary>
        public static void ExpandAll(TreeNode node)
        {
            if (node is clsTreeNodeObject && node.Nodes.Count == 1 && node.Nodes[0].Text == "")
            {
                node.Nodes.Clear();
                ((clsTreeNodeObject)node).Populate();
            }
            foreach (TreeNode child in node.Nodes)
            {
                ExpandAll(child);
            }
        }

        /// <summary>
        /// Runs act on a clsDataGridView, shown on a form, holding a small table with all its cells selected.
        /// </summary>
        public static void WithGrid(Action<clsDataGridView> act)
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("ID", typeof(int));
            dt.Columns.Add("TEXT");
            dt.Columns.Add("NOTE");
            dt.Rows.Add(1, "abcdefghijkl", "x");
            dt.Rows.Add(22, "line1\nline2", "a<b&c");
            using (Form frm = new Form())
            {
                clsDataGridView grid = new clsDataGridView();
                frm.Controls.Add(grid);
                frm.Show();
                grid.usrLoadDataTable(dt);
                grid.SelectAll();
                act(grid);
            }
        }

        /// <summary>
        /// Runs act on the next dialog of type T once it shows (and is ready), from the message
        /// loop that shows it.
        /// </summary>
        public static void OnDialog<T>(Action<T> act, Func<T, bool> ready = null) where T : Form
        {
            EventHandler h = null;
            h = (s, e) =>
            {
                foreach (Form f in Application.OpenForms)
                {
                    if (f is T && f.Visible && (ready == null || ready((T)f)))
                    {
                        Application.Idle -= h;
                        act((T)f);
                        return;
                    }
                }
            };
            Application.Idle += h;
        }

        public static T Find<T>(Control parent, string name) where T : Control
        {
            return (T)parent.Controls.Find(name, true)[0];
        }
    }
}
