namespace ALNEVIO.JaldaVia.Framework.Workflow.ComponentModel
{
    /// <summary>
    /// A named part of a workflow, made of a stored activity item.
    /// </summary>
    public class WorkflowComponent
    {
        public string Name { get; set; }

        public dynamic Activity { get; set; }
    }
}
