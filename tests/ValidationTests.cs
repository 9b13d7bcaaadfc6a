/*
 * Tests for the validator core: exports are parsed either from the sample file or from one-folder
 * documents built by TestHost.LoadFolder, and the tests then check rule results, report HTML,
 * primary-object choice and tree population. Every test depends on static state in clsApp: the
 * report switches and the loaded Rules3. Tests that change that state put it back in a finally
 * block. This is needed because the tests share that state, and the assembly turns off parallel
 * runs so that only one test touches it at a time.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using iValidator.Core.Informatica;
using iValidator.Core.Rules;
using Xunit;

namespace iValidator.Core.Tests
{
    public class ValidationTests
    {
        /// <summary>
        /// Calling the empty TestHost.Init makes TestHost's static constructor run first, so the
        /// title, the temporary settings folder and the shipped rules are in place before any test
        /// reads clsApp.
        /// </summary>
        public ValidationTests()
        {
            TestHost.Init();
        }

        /// <summary>
        /// Parses the text and returns its root element. Malformed XML throws, which fails the test
        /// at once.
        /// </summary>
        private static XmlNode Node(string xml)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(xml);
            return doc.DocumentElement;
        }

        private static clsAttributeRule Rule(string attributes)
        {
            return new clsAttributeRule(Node("<rules><object type='X'><attribute " + attributes + "/></object></rules>").FirstChild.FirstChild);
        }

        /// <summary>
        /// Keeps the results' message texts in their original order, so assertions can compare
        /// exact sequences.
        /// </summary>
        private static List<string> Messages(clsInfObjectBase obj)
        {
            return obj.Results.Select(r => r.Result).ToList();
        }

        [Fact]
        public void ExampleExportIsValidatedAndReported()
        {
            clsInfFile file = new clsInfFile(TestHost.SampleExport);
            clsInfObjectBase primary = file.PrimaryObject;

            Assert.Equal("wf_load_customers", primary.Name);
            Assert.Equal(RuleLevelEnum.Warn, primary.ExtendedResult);

            string html = file.ExtendedResultsAsHTML();
            Assert.Contains("iValidator File Summary Report", html);
            Assert.Contains("<td>Export Date</td><td>12/01/2026 10:15:00</td>", html);
            Assert.Contains("<td>Repository</td><td>REP_DEV</td>", html);
            Assert.Contains("SALES \\ Workflow \\ wf_load_customers", html);
            Assert.Contains("Property Override: Session Log File Name", html);
            Assert.Contains("SALES \\ Target \\ dim_customer", html);
            Assert.Contains("SALES \\ Mapping \\ m_load_customers", html);
            Assert.Contains("<font color='red'>error</font></td><td style='width:770px'>Unconnected Input Port: PHONE</td>", html);
            Assert.Contains("Unconnected Output Port: LOAD_DATE", html);
            Assert.Contains("SALES \\ Session \\ s_m_load_customers", html);
            Assert.Contains("Connection DWH_PROD is hard-coded", html);
            // The source breaks no rule, and the primary object is not listed again.
            Assert.DoesNotContain("\\ Source \\", html);
            // The first and last positions are equal only if the workflow heading occurs once. The
            // Contains check above guarantees that it occurs at all.
            Assert.Equal(html.IndexOf("\\ Workflow \\"), html.LastIndexOf("\\ Workflow \\"));
        }

        /// <summary>
        /// The expectations say a plain value is a pattern, and a finding is reported when the
        /// attribute does not match it. A "not:" prefix reports a match instead, and "i:" makes
        /// matching ignore case. An empty value reports any non-empty attribute.
        /// </summary>
        [Theory]
        [InlineData("value='^A+$'", "AAA", false)]
        [InlineData("value='^A+$'", "aaa", true)]
        [InlineData("value='not:^A+$'", "AAA", true)]
        [InlineData("value='not:^A+$'", "BBB", false)]
        [InlineData("value='i:^A+$'", "aaa", false)]
        [InlineData("value=''", "", false)]
        [InlineData("value=''", "set", true)]
        public void ApplyRuleValue(string value, string actual, bool reported)
        {
            clsAttributeRule rule = Rule("path='@V' level='warn' " + value);
            // The element gets attribute V with the case's actual text, and the rule's path '@V'
            // selects it.
            List<clsResult> results = rule.ApplyRule("test", Node("<E V='" + actual + "'/>"));
            Assert.Equal(reported ? 1 : 0, results.Count);
            if (reported)
            {
                Assert.Equal(RuleLevelEnum.Warn, results[0].Level);
                // Without a msg attribute, the expected message starts with the attribute name and
                // its quoted value.
                Assert.StartsWith("V = '", results[0].Result);
            }
        }

        [Fact]
        public void ApplyRuleExistenceAndMacros()
        {
            // {EXISTS} reports the rule's msg only when the attribute is absent.
            clsAttributeRule exists = Rule("path='@V' value='{EXISTS}' level='error' msg='V missing'");
            Assert.Equal("V missing", exists.ApplyRule("test", Node("<E/>")).Single().Result);
            Assert.Empty(exists.ApplyRule("test", Node("<E V='1'/>")));

            // {!EXISTS} reports only when the attribute is present, and {{@NAME}} in msg is
            // replaced by the element's NAME value, here "b".
            clsAttributeRule notExists = Rule("path='@F' value='{!EXISTS}' level='warn' msg='F set on {{@NAME}}'");
            Assert.Empty(notExists.ApplyRule("test", Node("<E NAME='b'/>")));
            Assert.Equal("F set on b", notExists.ApplyRule("test", Node("<E NAME='b' F='1'/>")).Single().Result);

            // The {{@W}} macro puts W's value into the pattern before matching, so V must equal W.
            clsAttributeRule macroValue = Rule("path='@V' value='^{{@W}}$' level='info' msg='V is not W'");
            Assert.Empty(macroValue.ApplyRule("test", Node("<E V='x' W='x'/>")));
            Assert.Equal("V is not W", macroValue.ApplyRule("test", Node("<E V='x' W='y'/>")).Single().Result);
            // With W='a.b' the pattern would be ^a.b$, which would match 'aXb' if the dot were a
            // wildcard. The expected finding shows the macro text is matched literally.
            Assert.Equal("V is not W", macroValue.ApplyRule("test", Node("<E V='aXb' W='a.b'/>")).Single().Result);

            // If the macro's attribute W is missing, the expected outcome is an Error result
            // starting "ApplyRule Error", even though the rule's own level is info.
            List<clsResult> broken = macroValue.ApplyRule("test", Node("<E V='x'/>"));
            Assert.Equal(RuleLevelEnum.Error, broken.Single().Level);
            Assert.StartsWith("ApplyRule Error", broken[0].Result);
        }

        [Fact]
        public void RuleLevels()
        {
            // Case matters: "Warn" is expected to become Error, not Warn. Both attribute rules and
            // custom rules must map levels the same way.
            string[] levels = { "none", "info", "warn", "Warn" };
            RuleLevelEnum[] expected = { RuleLevelEnum.None, RuleLevelEnum.Info, RuleLevelEnum.Warn, RuleLevelEnum.Error };
            for (int i = 0; i < levels.Length; i++)
            {
                Assert.Equal(expected[i], Rule("path='@V' value='' level='" + levels[i] + "'").Level);
                Assert.Equal(expected[i], new clsCustomRule(Node("<rules><object type='X'><custom name='n' level='" + levels[i] + "'/></object></rules>").FirstChild.FirstChild).Level);
            }
        }

        [Fact]
        public void DetermineResultFollowsReportSwitches()
        {
            clsResult error = new clsResult(RuleLevelEnum.Error, "e");
            clsResult warn = new clsResult(RuleLevelEnum.Warn, "w");
            clsResult info = new clsResult(RuleLevelEnum.Info, "i");
            // The report switches are static, so the finally block turns all three back on for the
            // tests that follow.
            try
            {
                // The highest level present wins, whatever its position in the list.
                Assert.Equal(RuleLevelEnum.Error, new List<clsResult> { info, warn, error }.DetermineResult());
                clsApp.IsReportResultError = false;
                // With errors switched off, the Error result is skipped and the answer is Warn in
                // either order, as the next line also checks.
                Assert.Equal(RuleLevelEnum.Warn, new List<clsResult> { error, warn }.DetermineResult());
                Assert.Equal(RuleLevelEnum.Warn, new List<clsResult> { warn, error }.DetermineResult());
                clsApp.IsReportResultWarn = false;
                Assert.Equal(RuleLevelEnum.Info, new List<clsResult> { error, warn, info }.DetermineResult());
                clsApp.IsReportResultInfo = false;
                // With all three switches off, nothing counts and the result is None.
                Assert.Equal(RuleLevelEnum.None, new List<clsResult> { error, warn, info }.DetermineResult());
            }
            finally
            {
                clsApp.IsReportResultError = true;
                clsApp.IsReportResultWarn = true;
                clsApp.IsReportResultInfo = true;
            }
        }

        [Fact]
        public void PrimaryObjectNeedsASingleObjectOfTheFirstType()
        {
            // The workflow is chosen even though a mapping comes before it. With two mappings, the
            // expected result is null rather than falling back to the single source.
            Assert.Equal("wf_b", TestHost.LoadFolder("<MAPPING NAME='m_a' ISVALID='YES'/><WORKFLOW NAME='wf_b' ISVALID='YES' SERVERNAME='IS'/>").PrimaryObject.Name);
            Assert.Null(TestHost.LoadFolder("<MAPPING NAME='m_a' ISVALID='YES'/><MAPPING NAME='m_b' ISVALID='YES'/><SOURCE NAME='S' DBDNAME='D'/>").PrimaryObject);
        }

        [Fact]
        public void InstanceCustomRules()
        {
            // Collections are keyed in upper case. Instances are keyed as "TYPE.NAME", for example
            // "EXPRESSION.EXP_CUSTOMERS".
            clsInfMapping mapping = new clsInfFile(TestHost.SampleExport).Repositories["REP_DEV"].Folders["SALES"].Mappings["M_LOAD_CUSTOMERS"];
            List<string> exp = Messages(mapping.Instances["EXPRESSION.EXP_CUSTOMERS"]);
            Assert.Equal(new[] { "Unconnected Input Port: PHONE", "Unconnected Output Port: LOAD_DATE" }, exp);
            Assert.Equal(new[] { "source is not a shortcut" }, Messages(mapping.Instances["SOURCE DEFINITION.CUSTOMERS"]));

            // A reusable transformation's instance that sets a TABLEATTRIBUTE is expected to give
            // one "Instance Override" finding carrying the overridden name and value.
            clsInfFile file = TestHost.LoadFolder(
                "<TRANSFORMATION NAME='exp_shared' TYPE='Expression' REUSABLE='YES' DESCRIPTION='d'/>" +
                "<MAPPING NAME='m' ISVALID='YES' DESCRIPTION='d'>" +
                "<INSTANCE NAME='exp_shared' REUSABLE='YES' TRANSFORMATION_NAME='exp_shared' TRANSFORMATION_TYPE='Expression' TYPE='TRANSFORMATION'>" +
                "<TABLEATTRIBUTE NAME='Tracing Level' VALUE='Verbose Data'/></INSTANCE></MAPPING>");
            clsInfMapping m = file.Repositories["R"].Folders["SALES"].Mappings["M"];
            Assert.Equal(new[] { "Instance Override: Tracing Level = 'Verbose Data'" }, Messages(m.Instances["EXPRESSION.EXP_SHARED"]));
        }

        [Fact]
        public void SessionWithoutConfigAndTaskInstanceOverride()
        {
            // The session names a config object that the folder lacks, and the task instance
            // overrides a session attribute.
            clsInfFolder folder = TestHost.LoadFolder(
                "<SESSION NAME='s_x' ISVALID='YES' REUSABLE='YES' MAPPINGNAME='m'><CONFIGREFERENCE REFOBJECTNAME='missing_config' TYPE='Session config'/></SESSION>" +
                "<WORKFLOW NAME='wf' ISVALID='YES' SERVERNAME='IS'>" +
                "<TASKINSTANCE NAME='s_x' REUSABLE='YES' TASKNAME='s_x' TASKTYPE='Session' FAIL_PARENT_IF_INSTANCE_FAILS='YES'>" +
                "<ATTRIBUTE NAME='Session Log File Name' VALUE='x.log'/></TASKINSTANCE></WORKFLOW>").Repositories["R"].Folders["SALES"];

            // Single() also checks that the missing config is the session's only finding.
            clsResult config = folder.Sessions["S_X"].Results.Single();
            Assert.Equal(RuleLevelEnum.Warn, config.Level);
            Assert.Contains("Session Config NOT Found", config.Result);

            Assert.Equal(new[] { "Property Override: Session Log File Name = 'x.log'" }, Messages(folder.Workflows["WF"].TaskInstances[0]));
        }

        [Fact]
        public void UnknownCustomRuleIsNamed()
        {
            // The file goes into TestHost's temporary folder, so it does not touch the shipped
            // rules.
            string rules = Path.Combine(TestHost.Dir, "typo_rules.xml");
            File.WriteAllText(rules, "<rules><object type='INSTANCE'><custom name='typo_rule' level='warn'/></object>" +
                "<object type='TASKINSTANCE'><custom name='typo_rule' level='warn'/></object></rules>");
            // The shipped rule set is kept here and restored in finally, because later tests
            // expect it.
            clsRules3 shipped = clsApp.Rules3;
            try
            {
                clsApp.Rules3 = new clsRules3(rules);
                clsInfFolder folder = TestHost.LoadFolder(
                    "<SOURCE NAME='S' DBDNAME='D'/><MAPPING NAME='m'><INSTANCE NAME='S' DBDNAME='D' TRANSFORMATION_NAME='S' TRANSFORMATION_TYPE='Source Definition' TYPE='SOURCE'/></MAPPING>" +
                    "<WORKFLOW NAME='wf'><TASKINSTANCE NAME='t' TASKNAME='t' TASKTYPE='Command'/></WORKFLOW>").Repositories["R"].Folders["SALES"];
                // A custom rule name that is not known is expected to become a finding, not an
                // exception, for instances and task instances alike.
                Assert.Equal(new[] { "Unanticipated Custom Rule: typo_rule" }, Messages(folder.Mappings["M"].Instances["SOURCE DEFINITION.S"]));
                Assert.Equal(new[] { "Unanticipated Custom Rule: typo_rule" }, Messages(folder.Workflows["WF"].TaskInstances[0]));
            }
            finally
            {
                clsApp.Rules3 = shipped;
            }
        }

        [Fact]
        public void MappletWithErrorIsASecondaryObject()
        {
            // The names hold escaped angle brackets, which the XML parser decodes. The expected
            // HTML shows them encoded again, so the names must not be written into the report as
            // raw markup.
            string html = TestHost.LoadFolder("<MAPPLET NAME='mplt_&lt;b&gt;bad' ISVALID='NO'/><WORKFLOW NAME='wf_&lt;i&gt;' ISVALID='YES' SERVERNAME='IS'/>").ExtendedResultsAsHTML();
            Assert.Contains("SALES \\ Workflow \\ wf_&lt;i&gt;", html);
            Assert.Contains("SALES \\ Mapplet \\ mplt_&lt;b&gt;bad", html);
            Assert.Contains("Mapplet is not valid", html);
        }

        [Fact]
        public void WorkletInstanceInWorkflow()
        {
            // The worklet is defined inside the workflow and is used by a task instance of type
            // Worklet.
            clsInfFile file = TestHost.LoadFolder(
                "<WORKFLOW NAME='wf_sales' ISVALID='YES' SERVERNAME='IS'>" +
                "<WORKLET DESCRIPTION='' ISVALID='YES' NAME='wklt_local' REUSABLE='NO' VERSIONNUMBER='1'>" +
                "<TASK DESCRIPTION='' NAME='Start' REUSABLE='NO' TYPE='Start' VERSIONNUMBER='1'/>" +
                "<TASKINSTANCE DESCRIPTION='' ISENABLED='YES' NAME='Start' REUSABLE='NO' TASKNAME='Start' TASKTYPE='Start'/></WORKLET>" +
                "<TASKINSTANCE DESCRIPTION='' ISENABLED='YES' NAME='wklt_local' REUSABLE='NO' TASKNAME='wklt_local' TASKTYPE='Worklet'/></WORKFLOW>");

            // None of the objects here breaks a rule, so the extended result is expected to be
            // None.
            Assert.Equal(RuleLevelEnum.None, file.PrimaryObject.ExtendedResult);
            Assert.Contains("SALES \\ Workflow \\ wf_sales", file.ExtendedResultsAsHTML());
            clsInfTaskInstance worklet = ((clsInfWorkflow)file.PrimaryObject).TaskInstances.Single(t => t.Name == "wklt_local");
            // The worklet instance is expected to have an empty HTML summary but a plain-text
            // summary.
            Assert.Equal("", worklet.ObjectSummaryAsHTML);
            Assert.StartsWith("Task Instance Name: wklt_local", worklet.ObjectSummary);

            clsTreeNodeObject fileNode = new clsTreeNodeObject(file, true);
            // Child nodes start as one empty-text placeholder. ExpandAll replaces each placeholder
            // by populating the node, just as a host does when the node is expanded.
            TestHost.ExpandAll(fileNode);
            // The worklet instance is expected five levels below the file node.
            Assert.Equal("wklt_local", fileNode.Nodes[0].Nodes[0].Nodes[0].Nodes[0].Nodes[0].Text);
        }

        [Fact]
        public void IsInformaticaExportFile()
        {
            Assert.True(clsUtility.IsInformaticaExportFile(TestHost.SampleExport));

            string small = Path.Combine(TestHost.Dir, "small.xml");
            // Even though this short file has the POWERMART doctype, it is expected to be
            // rejected.
            File.WriteAllText(small, "<?xml version=\"1.0\"?>\n<!DOCTYPE POWERMART SYSTEM \"powrmart.dtd\">\n<POWERMART/>\n");
            Assert.False(clsUtility.IsInformaticaExportFile(small));

            string other = Path.Combine(TestHost.Dir, "other.xml");
            // This longer file has a different doctype and root, and it is expected to be
            // rejected.
            File.WriteAllText(other, "<?xml version=\"1.0\"?>\n<!DOCTYPE OTHER SYSTEM \"other.dtd\">\n<OTHER>" + new string('x', 300) + "</OTHER>\n");
            Assert.False(clsUtility.IsInformaticaExportFile(other));
        }
    }
}
