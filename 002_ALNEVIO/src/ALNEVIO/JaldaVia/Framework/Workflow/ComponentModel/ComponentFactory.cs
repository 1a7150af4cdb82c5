/*
 * Wraps a name and an activity object in a new WorkflowComponent on each call.
 */
namespace ALNEVIO.JaldaVia.Framework.Workflow.ComponentModel
{
    public class ComponentFactory : IComponentFactory
    {
        public object CreateComponent(string name, object activity)
        {
            return new WorkflowComponent { Name = name, Activity = activity };
        }
    }
}
