/*
 * Runs a component object; Executor expects a WorkflowComponent whose activity holds Python code.
 */
namespace ALNEVIO.JaldaVia.Framework.Workflow
{
    public interface IExecutor
    {
        void Execute(object component);
    }
}
