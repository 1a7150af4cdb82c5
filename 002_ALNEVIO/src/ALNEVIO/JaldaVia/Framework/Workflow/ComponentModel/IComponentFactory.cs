/*
 * Creates a workflow component from a name and an activity object.
 */
namespace ALNEVIO.JaldaVia.Framework.Workflow.ComponentModel
{
    public interface IComponentFactory
    {
        object CreateComponent(string name, object activity);
    }
}
