using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using iValidator.Core.Informatica;
using Xunit;

namespace iValidator.Core.Tests
{
    public class BrowseTests
    {
        public BrowseTests()
        {
            TestHost.Init();
        }

        private static clsTreeNodeObject Child(TreeNode parent, string text)
        {
            TreeNode node = parent.Nodes.Cast<TreeNode>().First(n => n.Text == text);
            return (clsTreeNodeObject)(node is clsTreeNodeObject ? node : node.Nodes[0]);
        }

        [Fact]
        public void Tree()
        {
            clsTreeNodeObject fileNode = new clsTreeNodeObject(new clsInfFile(TestHost.SampleExport), true);
            Assert.Equal("IconInformaticaFileWarn", fileNode.ImageKey);
            Assert.Equal(new[] { "" }, fileNode.Nodes.Cast<TreeNode>().Select(n => n.Text));

            fileNode.Nodes.Clear();
            fileNode.Populate();
            clsTreeNodeObject repository = Child(fileNode, "REP_DEV");
            repository.Nodes.Clear();
            repository.Populate();
            clsTreeNodeObject folder = Child(repository, "SALES");
            folder.Nodes.Clear();
            folder.Populate();
            Assert.Equal(new[] { "sources", "targets", "mappings", "sessions", "workflows" }, folder.Nodes.Cast<TreeNode>().Select(n => n.Text));

            clsTreeNodeObject mapping = Child(folder, "mappings");
            Assert.Equal("IconInformaticaMappingError", mapping.ImageKey);
            Assert.Equal(System.Drawing.Color.Blue, mapping.ForeColor);
            mapping.Nodes.Clear();
            mapping.Populate();
            Assert.Equal(new[] { "src: CUSTOMERS", "sq: SQ_CUSTOMERS", "exp: exp_customers", "tgt: dim_customer" }, mapping.Nodes.Cast<TreeNode>().Select(n => n.Text));
            Assert.Equal("IconInformaticaTransExpressionError", mapping.Nodes[2].ImageKey);
            Assert.Equal(System.Drawing.Color.DarkRed, mapping.Nodes[3].ForeColor);

            clsTreeNodeObject session = Child(folder, "sessions");
            Assert.Equal("IconInformaticaSessionReusableWarn", session.ImageKey);
            session.Nodes.Clear();
            session.Populate();
            Assert.Equal(new[] { "m_load_customers", "session transform instances" }, session.Nodes.Cast<TreeNode>().Select(n => n.Text));
            Assert.Equal(new[] { "CUSTOMERS", "dim_customer", "exp_customers", "SQ_CUSTOMERS" }, session.Nodes[1].Nodes.Cast<TreeNode>().Select(n => n.Text));
        }

        [Fact]
        public void ShortcutToUnionTransformation()
        {
            clsInfFile file = new clsInfFile(new System.Text.StringBuilder("<POWERMART CREATION_DATE=\"12/01/2026\"><REPOSITORY NAME=\"REP_DEV\">" +
                "<FOLDER NAME=\"SHARED_OBJ\" SHARED=\"SHARED\"><TRANSFORMATION NAME=\"un_Shared\" TEMPLATENAME=\"Union Transformation\" TYPE=\"Custom Transformation\" REUSABLE=\"YES\" DESCRIPTION=\"\"/></FOLDER>" +
                "<FOLDER NAME=\"SALES\" SHARED=\"NOTSHARED\"><SHORTCUT COMMENTS=\"\" FOLDERNAME=\"SHARED_OBJ\" NAME=\"Shortcut_to_un_Shared\" OBJECTSUBTYPE=\"Custom Transformation\" " +
                "OBJECTTYPE=\"TRANSFORMATION\" REFERENCETYPE=\"LOCAL\" REFOBJECTNAME=\"un_Shared\" REPOSITORYNAME=\"REP_DEV\" VERSIONNUMBER=\"1\"/>" +
                "<WORKFLOW NAME=\"wf\" ISVALID=\"YES\" SERVERNAME=\"IS\"/></FOLDER></REPOSITORY></POWERMART>"));
            clsTreeNodeObject fileNode = new clsTreeNodeObject(file, true);
            TestHost.ExpandAll(fileNode);

            TreeNode folder = Child(Child(fileNode, "REP_DEV"), "SALES");
            Assert.Equal(new[] { "transformations", "workflows" }, folder.Nodes.Cast<TreeNode>().Select(n => n.Text));
            Assert.StartsWith("IconInformaticaTransUnionShortcut", folder.Nodes[0].Nodes[0].ImageKey);
        }

        [Fact]
        public void BuildDetail()
        {
            clsInfFile file = new clsInfFile(TestHost.SampleExport);
            clsInfMapping mapping = file.Repositories["REP_DEV"].Folders["SALES"].Mappings["M_LOAD_CUSTOMERS"];
            DataSet ds = clsUtility.BuildDetail(mapping.Transformations["EXP_CUSTOMERS"].XmlNode);

            Assert.Equal(new[] { "TRANSFORMATION", "TRANSFORMFIELD", "TABLEATTRIBUTE" }, ds.Tables.Cast<DataTable>().Select(t => t.TableName));
            Assert.Equal(new[] { "Name", "Value" }, ds.Tables[0].Columns.Cast<DataColumn>().Select(c => c.ColumnName));
            Assert.Equal("TYPE", ds.Tables[0].Rows[4][0]);
            Assert.Equal("Expression", ds.Tables[0].Rows[4][1]);
            Assert.Equal(new[] { "#", "NAME", "PORTTYPE", "DATATYPE", "PRECISION", "SCALE", "EXPRESSION", "DEFAULTVALUE", "DESCRIPTION", "EXPRESSIONTYPE", "PICTURETEXT" },
                         ds.Tables[1].Columns.Cast<DataColumn>().Select(c => c.ColumnName));
            Assert.Equal("5", ds.Tables[1].Rows[4]["#"]);
            Assert.Equal("SYSDATE", ds.Tables[1].Rows[4]["EXPRESSION"]);

            Assert.DoesNotContain("CONNECTOR", clsUtility.BuildDetail(mapping.XmlNode).Tables.Cast<DataTable>().Select(t => t.TableName));
        }
    }
}
