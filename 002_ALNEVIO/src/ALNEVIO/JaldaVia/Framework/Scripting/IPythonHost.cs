/*
 * Creates IronPython scopes and runs scripts in them, returning the last expression's value.
 */
using Microsoft.Scripting.Hosting;

namespace ALNEVIO.JaldaVia.Framework.Scripting
{
    public interface IPythonHost
    {
        ScriptScope CreateConsoleScope();

        ScriptScope CreateEmptyScopeWithEnvironment();

        object ExecuteExpression(string expression, ScriptScope scope);
    }
}
