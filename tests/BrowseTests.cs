/*
 * Tests of the tree built over parsed Informatica exports, and of the object summaries and detail
 * tables. A clsTreeNodeObject starts with one blank placeholder child and fills in its real
 * children only when Populate is called, so Tree clears and populates each level before reading
 * it. The shortcut tests build a small export in memory, with a shared folder and a shortcut
 * pointing into it. Image keys combine the object kind with a Warn, Error or Shortcut suffix.
 */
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

        /// <summary>
        /// Returns the child with the given text; when that child is a plain TreeNode such as a
        /// group heading, it returns the heading's first child instead. First throws if no child
        /// has the text.
        /// </summary>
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
            // Before Populate the node holds a single child with empty text, which keeps the node
            // expandable.
            Assert.Equal(new[] { "" }, fileNode.Nodes.Cast<TreeNode>().Select(n => n.Text));

            fileNode.Nodes.Clear();
            fileNode.Populate();
            clsTreeNodeObject repository = Child(fileNode, "REP_DEV");
            repository.Nodes.Clear();
            repository.Populate();
            clsTreeNodeObject folder = Child(repository, "SALES");
            folder.Nodes.Clear();
            folder.Populate();
            Assert.Equal(new[] { "sources", "targets", "mappings", "sessions", "tasks", "workflows" }, folder.Nodes.Cast<TreeNode>().Select(n => n.Text));

            // Child resolves the mappings heading to the first mapping under it, so mapping is an
            // object node, not the heading.
            clsTreeNodeObject mapping = Child(folder, "mappings");
            Assert.Equal("IconInformaticaMappingError", mapping.ImageKey);
            Assert.Equal(System.Drawing.Color.Blue, mapping.ForeColor);
            mapping.Nodes.Clear();
            mapping.Populate();
            // Indexes 2 and 3 in the next checks therefore refer to exp_customers and
            // dim_customer.
            Assert.Equal(new[] { "src: CUSTOMERS", "sq: SQ_CUSTOMERS", "exp: exp_customers", "tgt: dim_customer" }, mapping.Nodes.Cast<TreeNode>().Select(n => n.Text));
            Assert.Equal("IconInformaticaTransExpressionError", mapping.Nodes[2].ImageKey);
            Assert.Equal(System.Drawing.Color.DarkRed, mapping.Nodes[3].ForeColor);

            clsTreeNodeObject session = Child(folder, "sessions");
            Assert.Equal("IconInformaticaSessionReusableWarn", session.ImageKey);
            session.Nodes.Clear();
            session.Populate();
            Assert.Equal(new[] { "m_load_customers", "session transform instances" }, session.Nodes.Cast<TreeNode>().Select(n => n.Text));
            // The instance names here are in alphabetical order, ignoring case, unlike the flow
            // order of the mapping's children.
            Assert.Equal(new[] { "CUSTOMERS", "dim_customer", "exp_customers", "SQ_CUSTOMERS" }, session.Nodes[1].Nodes.Cast<TreeNode>().Select(n => n.Text));
        }

        /// <summary>
        /// Loads a shared folder SHARED_OBJ holding sharedXml, and a folder SALES holding a workflow
        /// and a shortcut to the shared object; returns SALES's node with the whole tree expanded.
        /// </summary>
        private static TreeNode LoadShortcut(string sharedXml, string objectType, string objectSubtype, string refName, out clsInfFile file)
        {
            // refName serves as the shortcut's REFOBJECTNAME and, with Shortcut_to_ in front, as
            // its NAME; objectType and objectSubtype fill OBJECTTYPE and OBJECTSUBTYPE.
            file = new clsInfFile(new System.Text.StringBuilder("<POWERMART CREATION_DATE=\"12/01/2026\"><REPOSITORY NAME=\"REP_DEV\">" +
                "<FOLDER NAME=\"SHARED_OBJ\" SHARED=\"SHARED\">" + sharedXml + "</FOLDER>" +
                "<FOLDER NAME=\"SALES\" SHARED=\"NOTSHARED\"><SHORTCUT COMMENTS=\"\" FOLDERNAME=\"SHARED_OBJ\" NAME=\"Shortcut_to_" + refName + "\" OBJECTSUBTYPE=\"" + objectSubtype + "\" " +
                "OBJECTTYPE=\"" + objectType + "\" REFERENCETYPE=\"LOCAL\" REFOBJECTNAME=\"" + refName + "\" REPOSITORYNAME=\"REP_DEV\" VERSIONNUMBER=\"1\"/>" +
                "<WORKFLOW NAME=\"wf\" ISVALID=\"YES\" SERVERNAME=\"IS\"/></FOLDER></REPOSITORY></POWERMART>"));
            clsTreeNodeObject fileNode = new clsTreeNodeObject(file, true);
            TestHost.ExpandAll(fileNode);
            // Repository and folder nodes are object nodes, so Child returns them directly.
            return Child(Child(fileNode, "REP_DEV"), "SALES");
        }

        [Fact]
        public void ShortcutToUnionTransformation()
        {
            clsInfFile file;
            TreeNode folder = LoadShortcut("<TRANSFORMATION NAME=\"un_Shared\" TEMPLATENAME=\"Union Transformation\" TYPE=\"Custom Transformation\" REUSABLE=\"YES\" DESCRIPTION=\"\"/>",
                                           "TRANSFORMATION", "Custom Transformation", "un_Shared", out file);
            // The shortcut is grouped by its target's type, so a transformation shortcut produces
            // a transformations heading beside workflows.
            Assert.Equal(new[] { "transformations", "workflows" }, folder.Nodes.Cast<TreeNode>().Select(n => n.Text));
            Assert.StartsWith("IconInformaticaTransUnionShortcut", folder.Nodes[0].Nodes[0].ImageKey);
        }

        [Fact]
        public void ShortcutToMapping()
        {
            clsInfFile file;
            TreeNode folder = LoadShortcut("<MAPPING NAME=\"m_x\" ISVALID=\"YES\" DESCRIPTION=\"\"/>", "MAPPING", "", "m_x", out file);
            Assert.Equal(new[] { "mappings", "workflows" }, folder.Nodes.Cast<TreeNode>().Select(n => n.Text));
            Assert.StartsWith("IconInformaticaMappingShortcut", folder.Nodes[0].Nodes[0].ImageKey);
            // Objects are keyed by upper-cased name, so Shortcut_to_m_x is found under
            // SHORTCUT_TO_M_X, among the folder's mappings.
            string html = file.Repositories["REP_DEV"].Folders["SALES"].Mappings["SHORTCUT_TO_M_X"].ObjectSummaryAsHTML;
            Assert.Contains("<strong>Shortcut_to_m_x</strong>&nbsp;(shortcut)", html);
            Assert.Contains("<strong>SHARED_OBJ.m_x</strong>", html);
            // The extended results flag a shortcut that still carries the name Shortcut_to_ plus
            // its target's name.
            Assert.Contains("Shortcut Shortcut_to_m_x keeps its default name", file.ExtendedResultsAsHTML());
        }

        [Fact]
        public void RouterGroupsLeaveOutInputAndDefault()
        {
            // LoadFolder places the XML in repository R and folder SALES; the > in the expression
            // arrives escaped as &gt;.
            clsInfTransformation router = TestHost.LoadFolder("<TRANSFORMATION NAME='rtr' TYPE='Router' REUSABLE='YES' DESCRIPTION=''>" +
                "<GROUP NAME='INPUT' TYPE='INPUT' EXPRESSION=''/><GROUP NAME='BIG' TYPE='OUTPUT' EXPRESSION='AMOUNT &gt; 100'/>" +
                "<GROUP NAME='DEFAULT1' TYPE='OUTPUT/DEFAULT' EXPRESSION=''/></TRANSFORMATION>").Repositories["R"].Folders["SALES"].Transformations["RTR"];
            // Only BIG is listed: the INPUT group and the OUTPUT/DEFAULT group are left out, and
            // the expression stays HTML-escaped.
            Assert.Equal("<table><tr><th>router groups</th><th>&nbsp;</th></tr>\n<tr><td>BIG</td><td>AMOUNT &gt; 100</td></tr>\n</table>\n<br>\n",
                         router.ObjectSummaryPropertiesAsHTML);
            // ExpressionDisplay returns the expression unescaped.
            Assert.Equal("AMOUNT > 100", router.TransformGroups.Values.Single(g => g.Name == "BIG").ExpressionDisplay(2));
        }

        [Fact]
        public void SessionWidgetsListOverrideBesideConnection()
        {
            clsInfSession session = TestHost.LoadFolder("<SESSION NAME='s_x' ISVALID='YES' REUSABLE='YES' MAPPINGNAME='m'>" +
                "<SESSTRANSFORMATIONINST SINSTANCENAME='lkp_cust' TRANSFORMATIONNAME='lkp_cust' TRANSFORMATIONTYPE='Lookup Procedure'>" +
                "<ATTRIBUTE NAME='Lookup Sql Override' VALUE='SELECT ID FROM CUST'/><ATTRIBUTE NAME='Connection Information' VALUE='$Source'/>" +
                "</SESSTRANSFORMATIONINST><CONFIGREFERENCE REFOBJECTNAME='c' TYPE='Session config'/></SESSION>").Repositories["R"].Folders["SALES"].Sessions["S_X"];
            // The lookup override is listed under its instance with a lower-cased name, indented
            // four spaces, while the connection attribute is left out entirely.
            string summary = session.ObjectSummary;
            Assert.Contains("\n(lookup procedure) lkp_cust\n    lookup sql override = SELECT ID FROM CUST", summary);
            Assert.DoesNotContain("connection information", summary);
        }

        [Fact]
        public void BuildDetail()
        {
            clsInfFile file = new clsInfFile(TestHost.SampleExport);
            clsInfMapping mapping = file.Repositories["REP_DEV"].Folders["SALES"].Mappings["M_LOAD_CUSTOMERS"];
            // The expected result is a Name/Value table of the node's own attributes, then one
            // table for each kind of child element.
            DataSet ds = clsUtility.BuildDetail(mapping.Transformations["EXP_CUSTOMERS"].XmlNode);

            Assert.Equal(new[] { "TRANSFORMATION", "TRANSFORMFIELD", "TABLEATTRIBUTE" }, ds.Tables.Cast<DataTable>().Select(t => t.TableName));
            Assert.Equal(new[] { "Name", "Value" }, ds.Tables[0].Columns.Cast<DataColumn>().Select(c => c.ColumnName));
            Assert.Equal("TYPE", ds.Tables[0].Rows[4][0]);
            Assert.Equal("Expression", ds.Tables[0].Rows[4][1]);
            Assert.Equal(new[] { "#", "NAME", "PORTTYPE", "DATATYPE", "PRECISION", "SCALE", "EXPRESSION", "DEFAULTVALUE", "DESCRIPTION", "EXPRESSIONTYPE", "PICTURETEXT" },
                         ds.Tables[1].Columns.Cast<DataColumn>().Select(c => c.ColumnName));
            // The # column counts from 1 and holds strings, so row index 4 holds "5".
            Assert.Equal("5", ds.Tables[1].Rows[4]["#"]);
            Assert.Equal("SYSDATE", ds.Tables[1].Rows[4]["EXPRESSION"]);

            // A mapping's CONNECTOR elements get no table.
            Assert.DoesNotContain("CONNECTOR", clsUtility.BuildDetail(mapping.XmlNode).Tables.Cast<DataTable>().Select(t => t.TableName));
        }
    }
}
