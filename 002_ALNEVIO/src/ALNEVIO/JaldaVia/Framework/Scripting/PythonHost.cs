using System;
using ALNEVIO.JaldaVia.Framework.Infrastructure;
using Microsoft.Scripting.Hosting;

namespace ALNEVIO.JaldaVia.Framework.Scripting
{
    public class PythonHost : IPythonHost
    {
        public PythonHost(IUnityContainer container, ILog log)
        {
        }

        public ScriptScope CreateConsoleScope()
        {
            throw new NotImplementedException();
        }

        public ScriptScope CreateEmptyScopeWithEnvironment()
        {
            throw new NotImplementedException();
        }

        public object ExecuteExpression(string expression, ScriptScope scope)
        {
            throw new NotImplementedException();
        }
    }
}
