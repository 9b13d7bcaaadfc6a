/*
 * Represents one workflow element inside a folder and gathers what hangs under it. Task instances,
 * links, sessions and tasks are each built from child XML elements on first access and then
 * cached. Validate runs only the attribute rules whose object type matches this element and fills
 * Results. ExtendedResult and ExtendedResultsAsHTML combine those results with every task
 * instance's extended result, so reading them forces the task instances to load.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;

using iValidator.Core.Rules;

namespace iValidator.Core.Informatica
{
    public class clsInfWorkflow : clsInfObjectBase  
    {
        /// <summary>
        /// Caches for the lazily built collections, where null means not built yet. Once built they
        /// are reused, so later changes to the XML node are not seen.
        /// </summary>
        private List<clsInfTaskInstance> _taskInstances;
        private List<clsInfWorkflowLink> _workflowLinks;
        private Dictionary<string, clsInfSession> _sessions;
        private Dictionary<string, clsInfTask> _tasks;
        #region     ---------- public fields and properties           ----------
        #region     Constructors
        public clsInfWorkflow(XmlNode xnd, clsInfObjectBase parent): base(xnd, parent) { }
        #endregion  Constructors
        #region     properties - generic
        /// <summary>
        /// Assumes the parent is a folder whose own parent is a repository; any other parent chain
        /// throws InvalidCastException here.
        /// </summary>
        public clsInfRepository Repository {  get { return (clsInfRepository) this.Parent.Parent;} }
        public clsInfFolder Folder { get { return (clsInfFolder) this.Parent; } }
        /// <summary>
        /// True only for the exact, case-sensitive value YES; the ISVALID attribute must exist or
        /// reading Value throws.
        /// </summary>
        public bool IsValid { get { return this.XmlNode.SelectSingleNode("@ISVALID").Value.Equals("YES"); } }
        public List<clsInfTaskInstance> TaskInstances
        {
            get
            {
                if (_taskInstances == null)
                {
                    _taskInstances = new List<clsInfTaskInstance>();
                    // SelectNodes with a bare name returns only direct TASKINSTANCE children, in
                    // document order, and each instance gets this workflow as its parent.
                    foreach (XmlNode xnd in this.XmlNode.SelectNodes("TASKINSTANCE"))
                    {
                        _taskInstances.Add(new clsInfTaskInstance(xnd, this));
                    }
                }
                return _taskInstances;
            }
        }
        public List<clsInfWorkflowLink> WorkflowLinks
        {
            get
            {
                if (_workflowLinks == null)
                {
                    _workflowLinks = new List<clsInfWorkflowLink>();
                    foreach (XmlNode xnd in this.XmlNode.SelectNodes("WORKFLOWLINK"))
                    {
                        // Links are created without a parent, unlike task instances and sessions.
                        _workflowLinks.Add(new clsInfWorkflowLink(xnd));
                    }
                }
                return _workflowLinks;
            }
        }
        public Dictionary<string, clsInfSession> Sessions
        {
            get
            {
                if (_sessions != null) { return _sessions; }
                _sessions = new Dictionary<string, clsInfSession>();
                foreach(XmlNode xnd in XmlNode.SelectNodes("SESSION"))
                {
                    var session = new clsInfSession(xnd, this, null);
                    // Dictionary.Add throws ArgumentException if two sessions produce the same
                    // Key, so keys must be unique within the workflow; tasks below follow the same
                    // rule.
                    _sessions.Add(session.Key, session);
                }
                return _sessions;
            }
        }
        public Dictionary<string, clsInfTask> Tasks
        {
            get
            {
                if (_tasks != null) { return _tasks; }
                _tasks = new Dictionary<string, clsInfTask>();
                foreach (XmlNode xnd in XmlNode.SelectNodes("TASK"))
                {
                    var task = new clsInfTask(xnd);
                    _tasks.Add(task.Key, task);
                }
                return _tasks;
            }
        }
        public override ObjectTypeEnum ObjectType { get { return ObjectTypeEnum.Workflow; } }
        #endregion  properties - generic
        #region     Results 
        #region     Methods
        public override void Validate()
        {
            // Clearing first keeps repeated calls from piling up duplicate results.
            this.Results.Clear();
            //  apply attribute rules
            foreach (var rule in clsApp.Rules3.AttributeRules)
            {
                // Rule and element names are compared after lowercasing, so a rule with ObjectType
                // Workflow also applies to an element named WORKFLOW.
                if (rule.ObjectType.ToLower() == XmlNode.Name.ToLower())
                {
                    foreach (var result in rule.ApplyRule("clsInfWorkflow.Validate", XmlNode))
                    {
                        Results.Add(result);
                    }
                }
            }
        }
        #region Extended Result
        public override RuleLevelEnum ExtendedResult
        {
            get
            {
                // include this object's result as well as all task instance results under the workflow
                var resultsToConsolidate = new List<clsResult>();
                foreach (var result in this.Results) { resultsToConsolidate.Add(result); }
                foreach (var taskInstance in this.TaskInstances)
                {
                    // Each task instance contributes one result that carries its own extended
                    // level and an empty message, so DetermineResult weighs it alongside this
                    // workflow's own results.
                    resultsToConsolidate.Add(new clsResult(taskInstance.ExtendedResult, string.Empty));
                }
                return clsUtility.DetermineResult(resultsToConsolidate);
            }
        }
        public override string ExtendedResultsAsHTML()
        {
            var ret = new StringBuilder();
            ret.Append(ResultsAsHTML());
            foreach(var taskInstance in TaskInstances)
            {
                // Task instances whose extended result is None are left out of the HTML; each
                // included one is preceded by a line break.
                if(taskInstance.ExtendedResult == RuleLevelEnum.None) { continue; }
                ret.Append("<br>");
                ret.Append(taskInstance.ExtendedResultsAsHTML());
            }
            return ret.ToString();
        }
        #endregion  Extended Result
        #endregion  Methods
        #endregion  Results 
        #endregion  ---------- public fields and properties           ----------
    }
}
