/*
 * Builds the WinForms tree for browsing parsed Informatica objects: each clsTreeNodeObject wraps
 * one object and, in its constructor, sets that object's label, colour and result-dependent icon.
 * Children are filled only when Populate is called. Expandable nodes start with a blank
 * placeholder child so the tree shows an expand sign before any children exist. Populate chooses
 * children by the wrapped object's runtime type, walking from file to repository to folder and on
 * into mappings, sessions, workflows and task instances, so the tree grows one level per call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using iValidator.Core.Rules;


namespace iValidator.Core.Informatica
{
    public class clsTreeNodeObject: TreeNode
    {
        /// <summary>
        /// The wrapped object, set once in the constructor and returned by usrInformaticaObject.
        /// </summary>
        private clsInfObjectBase _infObject;
        #region     ---------- public fields and properties           ----------
        #region     methods
        public clsTreeNodeObject(clsInfObjectBase infObject, bool canExpand)
        {
            _infObject = infObject;
            // The label defaults to the object's Name; instances replace it below with the type
            // abbreviation and the name.
            Text = _infObject.Name;
            RuleLevelEnum Result;
            if (infObject is clsInfFile)
            {
                // A file node shows the result of its primary object, or no result if it has none;
                // every other object uses its own ExtendedResult.
                Result = ((clsInfFile)infObject).PrimaryObject == null ? RuleLevelEnum.None : ((clsInfFile)infObject).PrimaryObject.ExtendedResult;
            }
            else
            {
                if (infObject is clsInfInstance)
                {
                    var inst = (clsInfInstance)infObject;
                    // For example, an abbreviation of "A" and a name of "orders" give the label
                    // "A: orders".
                    Text = string.Format("{0}: {1}", inst.TypeAbbreviation, _infObject.Name);
                    // The colour checks run in order and stop at the first match, so a source is
                    // coloured before the transformation test, and the && in that test makes the
                    // cast to clsInfTransformation happen only when the base object reports the
                    // Transformation type.
                    if (inst.AssociatedObject is clsInfSource)
                    {
                        ForeColor = System.Drawing.Color.DarkGreen;
                    }
                    else if (inst.AssociatedObject.BaseObject.ObjectType == ObjectTypeEnum.Transformation && ((clsInfTransformation)inst.AssociatedObject.BaseObject).TransformationType.ToString().ToLower().Contains("sourcequalifier"))
                    {
                        // A lowercased type name containing sourcequalifier matches every
                        // source-qualifier variant, not only the plain one.
                        ForeColor = System.Drawing.Color.DarkGoldenrod;
                    }
                    else if (inst.AssociatedObject is clsInfTarget)
                    {
                        ForeColor = System.Drawing.Color.DarkRed;
                    }
                    else if (inst.AssociatedObject is clsInfMapping)
                    {
                        ForeColor = System.Drawing.Color.DarkMagenta;
                    }
                }
                else if (infObject is clsInfMapping || infObject is clsInfSession || infObject is clsInfWorkflow)
                {
                    // Mappings, sessions and workflows are blue; other non-instance objects keep
                    // the default colour.
                    ForeColor = System.Drawing.Color.Blue;
                }
                Result = _infObject.ExtendedResult;
            }
            // The icon key is the object's IconKey plus a suffix for the level: for example, an
            // IconKey of Session with a Warn result gives IconInformaticaSessionWarn, and None
            // gives IconInformaticaSession with no suffix. These keys must exist in the TreeView's
            // ImageList for an icon to appear.
            switch (Result)
            {
                case RuleLevelEnum.Error:
                    ImageKey = string.Format("IconInformatica{0}Error", infObject.IconKey);
                    break;
                case RuleLevelEnum.Warn:
                    ImageKey = string.Format("IconInformatica{0}Warn", infObject.IconKey);
                    break;
                case RuleLevelEnum.Info:
                    ImageKey = string.Format("IconInformatica{0}Info", infObject.IconKey);
                    break;
                default:
                    ImageKey = string.Format("IconInformatica{0}", infObject.IconKey);
                    break;
            }
            // The selected icon is kept the same so the result icon stays visible when the node is
            // selected.
            SelectedImageKey = ImageKey;
            // A single empty-text child makes the tree draw an expand sign before any real
            // children exist; Populate only appends to Nodes and leaves this entry in place.
            if (canExpand) { Nodes.Add(string.Empty); }
        }

        public clsInfObjectBase usrInformaticaObject { get { return _infObject; } }
        /// <summary>
        /// Adds one level of children chosen by the runtime type of the wrapped object; the
        /// branches are tested in order, and a type matching none of them gets no children. Each
        /// call appends again, so calling it twice adds every child twice.
        /// </summary>
        public void Populate()
        {
            if (_infObject is clsInfFile)
            {
                // Repositories here, and folders in the next branch, are inserted through
                // clsUtility.InsertSortedNode and can be expanded further.
                foreach (clsInfRepository repository in ((clsInfFile)_infObject).Repositories.Values)
                {
                    clsUtility.InsertSortedNode(Nodes, new clsTreeNodeObject(repository, true));
                }
            }
            else if (_infObject is clsInfRepository)
            {
                foreach (clsInfFolder folder in ((clsInfRepository)_infObject).Folders.Values)
                {
                    clsUtility.InsertSortedNode(Nodes, new clsTreeNodeObject(folder, true));
                }
            }
            else if (_infObject is clsInfFolder)
            {
                // Each non-empty category gets a plain TreeNode header, so headers carry no
                // wrapped object; headers appear in this fixed order, sources through workflows,
                // while their children go through InsertSortedNode.
                TreeNode nodes;
                if (((clsInfFolder)_infObject).Sources.Count > 0)
                {
                    nodes = Nodes.Add("sources");
                    nodes.ImageKey = "IconInformaticaFolder";
                    nodes.SelectedImageKey = nodes.ImageKey;
                    foreach (clsInfSource source in ((clsInfFolder)_infObject).Sources.Values)
                    {
                        // Sources, targets, transformations, UDFs and tasks are leaves with
                        // canExpand false; mapplets, mappings, sessions and workflows can be
                        // expanded.
                        clsUtility.InsertSortedNode(nodes.Nodes, new clsTreeNodeObject(source, false));
                    }
                }
                if (((clsInfFolder)_infObject).Targets.Count > 0)
                {
                    nodes = Nodes.Add("targets");
                    nodes.ImageKey = "IconInformaticaFolder";
                    nodes.SelectedImageKey = nodes.ImageKey;
                    foreach (clsInfTarget target in ((clsInfFolder)_infObject).Targets.Values)
                    {
                        clsUtility.InsertSortedNode(nodes.Nodes, new clsTreeNodeObject(target, false));
                    }
                }
                if (((clsInfFolder)_infObject).Transformations.Count > 0)
                {
                    nodes = Nodes.Add("transformations");
                    nodes.ImageKey = "IconInformaticaFolder";
                    nodes.SelectedImageKey = nodes.ImageKey;
                    foreach (clsInfTransformation transformation in ((clsInfFolder)_infObject).Transformations.Values)
                    {
                        clsUtility.InsertSortedNode(nodes.Nodes, new clsTreeNodeObject(transformation, false));
                    }
                }
                if (((clsInfFolder)_infObject).Mapplets.Count > 0)
                {
                    nodes = Nodes.Add("mapplets");
                    nodes.ImageKey = "IconInformaticaFolder";
                    nodes.SelectedImageKey = nodes.ImageKey;
                    // Mapplets are held as clsInfMapping objects, so expanding one later runs the
                    // mapping branch of Populate.
                    foreach (clsInfMapping mapping in ((clsInfFolder)_infObject).Mapplets.Values)
                    {
                        clsUtility.InsertSortedNode(nodes.Nodes, new clsTreeNodeObject(mapping, true));
                    }
                }
                if (((clsInfFolder)_infObject).UDFs.Count > 0)
                {
                    nodes = Nodes.Add("udfs");
                    nodes.ImageKey = "IconInformaticaFolder";
                    nodes.SelectedImageKey = nodes.ImageKey;
                    foreach (clsInfUDF UDF in ((clsInfFolder)_infObject).UDFs.Values)
                    {
                        clsUtility.InsertSortedNode(nodes.Nodes, new clsTreeNodeObject(UDF, false));
                    }
                }
                if (((clsInfFolder)_infObject).Mappings.Count > 0)
                {
                    nodes = Nodes.Add("mappings");
                    nodes.ImageKey = "IconInformaticaFolder";
                    nodes.SelectedImageKey = nodes.ImageKey;
                    foreach (clsInfMapping mapping in ((clsInfFolder)_infObject).Mappings.Values)
                    {
                        clsUtility.InsertSortedNode(nodes.Nodes, new clsTreeNodeObject(mapping, true));
                    }
                }
                if (((clsInfFolder)_infObject).Sessions.Count > 0)
                {
                    nodes = Nodes.Add("sessions");
                    nodes.ImageKey = "IconInformaticaFolder";
                    nodes.SelectedImageKey = nodes.ImageKey;
                    foreach (clsInfSession session in ((clsInfFolder)_infObject).Sessions.Values)
                    {
                        clsUtility.InsertSortedNode(nodes.Nodes, new clsTreeNodeObject(session, true));
                    }
                }
                if (((clsInfFolder)_infObject).Tasks.Count > 0)
                {
                    nodes = Nodes.Add("tasks");
                    nodes.ImageKey = "IconInformaticaFolder";
                    nodes.SelectedImageKey = nodes.ImageKey;
                    foreach (clsInfTask task in ((clsInfFolder)_infObject).Tasks.Values)
                    {
                        clsUtility.InsertSortedNode(nodes.Nodes, new clsTreeNodeObject(task, false));
                    }
                }
                if (((clsInfFolder)_infObject).Workflows.Count > 0)
                {
                    nodes = Nodes.Add("workflows");
                    nodes.ImageKey = "IconInformaticaFolder";
                    nodes.SelectedImageKey = nodes.ImageKey;
                    foreach (clsInfWorkflow workflow in ((clsInfFolder)_infObject).Workflows.Values)
                    {
                        clsUtility.InsertSortedNode(nodes.Nodes, new clsTreeNodeObject(workflow, true));
                    }
                }
            }
            else if (_infObject is clsInfMapping)
            {
                // Instances are ordered by their label text, the same "abbreviation: name" format
                // the constructor uses; SortedList.Add throws if two instances give the same
                // label.
                var sortedInstances = new SortedList<string, clsInfInstance>();
                var addedKeys = new List<string>();
                foreach (clsInfInstance inst in ((clsInfMapping)_infObject).Instances.Values)
                {
                    sortedInstances.Add(string.Format("{0}: {1}", inst.TypeAbbreviation, inst.Name), inst);
                }
                // Four passes add nodes with Nodes.Add in a fixed group order, keeping the
                // SortedList order inside each group: sources, then source qualifiers, then
                // everything except targets, then whatever remains, which is the targets. For
                // example, a source S, qualifier SQ, expression E and target T come out as S, SQ,
                // E, T whatever their label order.
                foreach (clsInfInstance inst in sortedInstances.Values)
                {
                    if (inst.AssociatedObject.BaseObject.ObjectType == ObjectTypeEnum.Source)
                    {
                        Nodes.Add(new clsTreeNodeObject(inst, false));
                        // addedKeys records what has already been added, keyed by
                        // TransformationTypeDotName. Later passes skip those entries, so each key
                        // appears only once.
                        addedKeys.Add(inst.TransformationTypeDotName);
                    }
                }
                foreach (clsInfInstance inst in sortedInstances.Values)
                {
                    if (inst.AssociatedObject.BaseObject.ObjectType == ObjectTypeEnum.Transformation)
                    {
                        if (((clsInfTransformation)inst.AssociatedObject.BaseObject).TransformationType.ToString().ToLower().Contains("sourcequalifier"))
                        {
                            Nodes.Add(new clsTreeNodeObject(inst, false));
                            addedKeys.Add(inst.TransformationTypeDotName);
                        }
                    }
                }
                foreach (clsInfInstance inst in sortedInstances.Values)
                {
                    // Target instances are held back here so they land in the final pass, after
                    // all other instances.
                    if (!addedKeys.Contains(inst.TransformationTypeDotName) && inst.AssociatedObject.BaseObject.ObjectType != ObjectTypeEnum.Target)
                    {
                        Nodes.Add(new clsTreeNodeObject(inst, false));
                        addedKeys.Add(inst.TransformationTypeDotName);
                    }
                }
                foreach (clsInfInstance inst in sortedInstances.Values)
                {
                    // Anything still unlisted, in practice the targets, is added here; an instance
                    // whose TransformationTypeDotName matches one already added is skipped.
                    if (!addedKeys.Contains(inst.TransformationTypeDotName))
                    {
                        Nodes.Add(new clsTreeNodeObject(inst, false));
                        addedKeys.Add(inst.TransformationTypeDotName);
                    }
                }
            }
            else if (_infObject is clsInfSession)
            {
                // A session shows its mapping first, as an expandable node, when it has one.
                if (((clsInfSession)_infObject).Mapping != null)
                {
                    clsUtility.InsertSortedNode(Nodes, new clsTreeNodeObject(((clsInfSession)_infObject).Mapping, true));
                }

                if (((clsInfSession)_infObject).SessTransformationInsts.Count > 0)
                {
                    // Session transformation instances sit under one plain header node; each is a
                    // non-expandable node, but one that has a session extension gets that
                    // extension as a real child right away.
                    var groupNode = Nodes.Add("session transform instances");
                    groupNode.ImageKey = "IconInformaticaFolder";
                    groupNode.SelectedImageKey = groupNode.ImageKey;
                    foreach (var sessTransInst in ((clsInfSession)_infObject).SessTransformationInsts.Values)
                    {
                        var instanceNode = new clsTreeNodeObject(sessTransInst, false);
                        clsUtility.InsertSortedNode(groupNode.Nodes, instanceNode);
                        if (sessTransInst.SessionExtension != null) { instanceNode.Nodes.Add(new clsTreeNodeObject(sessTransInst.SessionExtension, false)); }
                    }

                }
            }
            else if (_infObject is clsInfTaskInstance)
            {
                clsInfTaskInstance taskInst = (clsInfTaskInstance)_infObject;
                // Only session task instances whose associated object really is a clsInfSession
                // get children, and those children are built exactly as in the session branch
                // above.
                if (taskInst.TaskType.ToLower() == "session" && taskInst.AssociatedObject != null && taskInst.AssociatedObject is clsInfSession)
                {
                    if (((clsInfSession)taskInst.AssociatedObject).Mapping != null)
                    {
                        clsUtility.InsertSortedNode(Nodes, new clsTreeNodeObject(((clsInfSession)taskInst.AssociatedObject).Mapping, true));
                    }

                    if (((clsInfSession)taskInst.AssociatedObject).SessTransformationInsts.Count > 0)
                    {
                        var groupNode = Nodes.Add("session transform instances");
                        groupNode.ImageKey = "IconInformaticaFolder";
                        groupNode.SelectedImageKey = groupNode.ImageKey;
                        foreach (var sessTransInst in ((clsInfSession)taskInst.AssociatedObject).SessTransformationInsts.Values)
                        {
                            var instanceNode = new clsTreeNodeObject(sessTransInst, false);
                            clsUtility.InsertSortedNode(groupNode.Nodes, instanceNode);
                            if (sessTransInst.SessionExtension != null) { instanceNode.Nodes.Add(new clsTreeNodeObject(sessTransInst.SessionExtension, false)); }
                        }
                    }
                }
            }
            else if (_infObject is clsInfWorkflow)
            {
                var workflow = (clsInfWorkflow)_infObject;
                foreach (var task in workflow.TaskInstances)
                {
                    // Only session task instances are made expandable, matching the condition in
                    // the task-instance branch; a session task whose associated object is not a
                    // clsInfSession still shows the expand sign but gets no children.
                    clsUtility.InsertSortedNode(Nodes, new clsTreeNodeObject(task, task.TaskType.ToLower() == "session" /* canExpand */));
                }
            }
        }
        #endregion  methods
        #endregion  ---------- public fields and properties           ----------
    }
}
