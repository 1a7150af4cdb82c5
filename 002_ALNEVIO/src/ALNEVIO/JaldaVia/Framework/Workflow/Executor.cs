using ALNEVIO.JaldaVia.Framework.Scripting;
using ALNEVIO.JaldaVia.Framework.Workflow.ComponentModel;

namespace ALNEVIO.JaldaVia.Framework.Workflow
{
    /// <summary>
    /// Runs a component's activity: its Python code, with the current environment in scope as
    /// _environment. A script error is thrown to the caller.
    /// </summary>
    public class Executor : IExecutor
    {
        private readonly IPythonHost pythonHost;

        public Executor(IPythonHost pythonHost)
        {
            this.pythonHost = pythonHost;
        }

        public void Execute(object component)
        {
            string code = ((WorkflowComponent)component).Activity.Code.Value;
            pythonHost.ExecuteExpression(code, pythonHost.CreateEmptyScopeWithEnvironment());
        }
    }
}
