/*
 * Exercises four infrastructure services, each on objects the test builds itself rather than on a
 * booted framework. The messenger delivers by a message's runtime type until the recipient
 * unregisters. The Python host returns a script's last expression and records each execution in
 * the container it was given. TypeHelper reads and writes along a dotted property path. The event
 * dispatcher keeps running a continuous task after one run throws. The two nested classes exist
 * only to give TypeHelper a two-level path to walk.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using ALNEVIO.JaldaVia.Framework.Infrastructure;
using ALNEVIO.JaldaVia.Framework.Infrastructure.Event;
using ALNEVIO.JaldaVia.Framework.Scripting;
using ALNEVIO.JaldaVia.Framework.UI.Model;
using ALNEVIO.JaldaVia.Utils;
using Library.SLLocalStorage;
using Unity;
using Xunit;

namespace JaldaVia.Tests
{
    public class InfrastructureTests
    {
        private class Settings
        {
            /// <summary>
            /// Typed object so that TypeHelper can write any value through it; the tests store a
            /// string.
            /// </summary>
            public object EnergySettings { get; set; }
        }

        private class Holder
        {
            /// <summary>
            /// Initialised so that the path "Settings.EnergySettings" resolves on a new Holder; the
            /// test builds the null case explicitly.
            /// </summary>
            public Settings Settings { get; set; } = new Settings();
        }

        [Fact]
        public void MessengerReachesHandlersByRuntimeTypeUntilUnregistered()
        {
            var messenger = new Messenger();
            var recipient = new object();
            var received = new List<object>();
            // Registered for IEnumerable<char>, not string: the string message still reaches this
            // handler through the interface, while the int handler stays silent.
            messenger.Register<IEnumerable<char>>(recipient, m => received.Add(m));
            messenger.Register<int>(recipient, m => received.Add(m));

            // Typed as object, so Send is called with object as its type argument and delivery has
            // to follow the runtime type.
            object message = "text";
            messenger.Send(message);
            Assert.Equal(new object[] { "text" }, received);

            // Unregistering by recipient drops both handlers at once, so the second send leaves
            // the single earlier entry in the list.
            messenger.Unregister(recipient);
            messenger.Send(message);
            Assert.Single(received);
        }

        [Fact]
        public void PythonHostReturnsTheLastExpressionAndThrowsOnErrors()
        {
            var container = new UnityContainer();
            var host = new PythonHost(container, new Log());
            // The array holds three Guids with one repeated, and Distinct comes from the LINQ
            // extensions imported into Python, so the last expression evaluates to 2.
            var script = "import System, clr\n"
                + "clr.ImportExtensions(System.Linq)\n"
                + "from DataRepositoryShared import *\n"
                + "ids = System.Array[System.Guid]([RSEntityTypes.RSPage, RSEntityTypes.RSSection, RSEntityTypes.RSPage])\n"
                + "ids.Distinct().Count()";

            Assert.Equal(2, host.ExecuteExpression(script, host.CreateEmptyScopeWithEnvironment()));
            // An assignment is a statement with no value, so the host returns null.
            Assert.Null(host.ExecuteExpression("x = 1", host.CreateConsoleScope()));
            Assert.ThrowsAny<Exception>(() => host.ExecuteExpression("1 +", host.CreateEmptyScopeWithEnvironment()));
            // A syntax error and an unknown name both surface as exceptions to the caller.
            Assert.ThrowsAny<Exception>(() => host.ExecuteExpression("undefined_name", host.CreateEmptyScopeWithEnvironment()));

            // All four calls are counted, the two failing ones included, in the execution results
            // held by the container passed to the host.
            Assert.Equal(4, container.Resolve<IExecutionResults>().GetItems().Count());
        }

        [Fact]
        public void TypeHelperReadsAndWritesAPathOnAClrObject()
        {
            var holder = new Holder();
            // The one-segment path returns the Settings object itself, and the value is then set
            // on it directly.
            TypeHelper.SetProperty(TypeHelper.GetPropertyValueFromPath(holder, "Settings"), "EnergySettings", "area");

            Assert.Equal("area", TypeHelper.GetPropertyValueFromPath(holder, "Settings.EnergySettings"));
            // A null in the middle of the path gives null instead of throwing.
            Assert.Null(TypeHelper.GetPropertyValueFromPath(new Holder { Settings = null }, "Settings.EnergySettings"));
            Assert.False(TypeHelper.PropertyExists(holder, "Missing"));
            // A missing property yields the default of the requested type, here Guid.Empty.
            Assert.Equal(Guid.Empty, holder.GetProperty<Guid>("Missing"));
        }

        [Fact]
        public void EventDispatcherHandsResultsOnAndSurvivesAThrowingRun()
        {
            var runs = 0;
            var results = new List<object>();
            var dispatcher = new EventDispatcher(new SyncDispatcherHelper(), new Log());

            dispatcher.RegisterContinuousGuiTask("test", state =>
            {
                // Interlocked because the task runs off the test thread; only the first run
                // throws.
                if (Interlocked.Increment(ref runs) == 1)
                    throw new InvalidOperationException("first run fails");
                return new ContinuousTaskResult { Result = state };
            },
            r => { lock (results) results.Add(r.Result); }, "state", 5);

            // Polls for up to five seconds. The throwing first run produced no result, so two
            // results show that later runs went on after the exception.
            var watch = Stopwatch.StartNew();
            while (watch.ElapsedMilliseconds < 5000 && results.Count < 2)
                Thread.Sleep(5);

            // Locked because the callback may still be adding. Take(2) ignores any runs that land
            // after the loop has ended.
            lock (results)
                Assert.Equal(new object[] { "state", "state" }, results.Take(2));
        }
    }
}
