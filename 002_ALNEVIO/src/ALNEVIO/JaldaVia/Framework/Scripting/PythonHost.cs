using System;
using System.Diagnostics;
using System.Linq;
using ALNEVIO.JaldaVia.Framework.Infrastructure;
using ALNEVIO.JaldaVia.Framework.UI.Model;
using IronPython.Compiler;
using IronPython.Compiler.Ast;
using IronPython.Hosting;
using IronPython.Runtime;
using Microsoft.Scripting;
using Microsoft.Scripting.Hosting;
using Microsoft.Scripting.Hosting.Providers;
using Microsoft.Scripting.Runtime;

namespace ALNEVIO.JaldaVia.Framework.Scripting
{
    /// <summary>
    /// One IronPython engine for the application. Its runtime knows System.Core and the product's
    /// assembly, so scripts can use clr.ImportExtensions(System.Linq) and import the model's
    /// namespaces. Every run is counted in the registered IExecutionResults.
    /// </summary>
    public class PythonHost : IPythonHost
    {
        private readonly IUnityContainer _container;
        private readonly ILog _log;
        private readonly ScriptEngine _engine;
        private readonly IExecutionResults _executionResults;

        public PythonHost(IUnityContainer container, ILog log)
        {
            _container = container;
            _log = log;

            _engine = Python.CreateEngine();
            _engine.Runtime.LoadAssembly(typeof(Enumerable).Assembly);
            _engine.Runtime.LoadAssembly(typeof(PythonHost).Assembly);

            if (container.IsRegistered<IExecutionResults>())
            {
                _executionResults = container.Resolve<IExecutionResults>();
            }
            else
            {
                _executionResults = new ExecutionResults();
                container.RegisterInstance(_executionResults);
            }
        }

        /// <summary>
        /// The scope of the interactive console: the environment as _environment and the container
        /// as _container.
        /// </summary>
        public ScriptScope CreateConsoleScope()
        {
            var scope = CreateEmptyScopeWithEnvironment();
            scope.SetVariable("_container", _container);
            return scope;
        }

        public ScriptScope CreateEmptyScopeWithEnvironment()
        {
            var scope = _engine.CreateScope();
            scope.SetVariable("_environment", UI.Model.Environment.Current);
            return scope;
        }

        /// <summary>
        /// Runs the script in the scope. When its last statement is an expression, that expression
        /// is evaluated apart from the statements before it and its value returned; otherwise null.
        /// A script error is logged and thrown.
        /// </summary>
        public object ExecuteExpression(string expression, ScriptScope scope)
        {
            var watch = Stopwatch.StartNew();
            try
            {
                var lastExpression = LastExpressionStart(expression, scope);
                if (lastExpression < 0)
                {
                    _engine.CreateScriptSourceFromString(expression, SourceCodeKind.Statements).Execute(scope);
                    return null;
                }
                _engine.CreateScriptSourceFromString(expression.Substring(0, lastExpression), SourceCodeKind.Statements).Execute(scope);
                return _engine.CreateScriptSourceFromString(expression.Substring(lastExpression), SourceCodeKind.Expression).Execute(scope);
            }
            catch (Exception ex)
            {
                _log.Error("Python script failed", ex, "PythonHost");
                throw;
            }
            finally
            {
                _executionResults.Add(expression, watch.Elapsed);
            }
        }

        /// <summary>
        /// Where the script's last statement starts when that statement is an expression, else -1.
        /// A syntax error throws.
        /// </summary>
        private int LastExpressionStart(string script, ScriptScope scope)
        {
            var source = _engine.CreateScriptSourceFromString(script, SourceCodeKind.File);
            var context = new CompilerContext(HostingHelpers.GetSourceUnit(source), _engine.GetCompilerOptions(scope), ErrorSink.Default);
            using (var parser = Parser.CreateParser(context, (PythonOptions)HostingHelpers.GetLanguageContext(_engine).Options))
            {
                // Statements joined by ';' on one line form a suite of their own within the body.
                var last = parser.ParseFile(true).Body;
                while (last is SuiteStatement suite)
                    last = suite.Statements.LastOrDefault();
                return last is ExpressionStatement ? last.StartIndex : -1;
            }
        }
    }
}
