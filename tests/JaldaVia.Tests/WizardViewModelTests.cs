/*
 * Tests check that the wizard sorts steps by position and drops any step without a view model.
 * They also check that it renumbers the steps from 1 and wakes the first one. Next moves forward
 * only while the current step reports itself configured, and Previous moves back without that
 * check.
 */
using System.Linq;
using ALNEVIO.JaldaVia.Framework.Infrastructure;
using ALNEVIO.JaldaVia.Framework.Infrastructure.Threading;
using ALNEVIO.JaldaVia.Framework.UI.ViewModel;
using Library.SLLocalStorage;
using Unity;
using Xunit;

namespace JaldaVia.Tests
{
    public class WizardViewModelTests
    {
        /// <summary>
        /// IsConfigured returns a public field, so a test can block Next at any step.
        /// </summary>
        private class Step : WizardStepViewModelBase
        {
            public bool Configured = true;
            public Step(IUnityContainer container) : base(container) { }
            public override bool IsConfigured() => Configured;
        }

        /// <summary>
        /// The dispatcher runs each action at once on the calling thread, so commands take effect
        /// before the asserts.
        /// </summary>
        private static IUnityContainer NewContainer()
        {
            var container = new UnityContainer();
            container.RegisterInstance<IDispatcherHelper>(new SyncDispatcherHelper());
            container.RegisterInstance<ILog>(new Log());
            return container;
        }

        [Fact]
        public void StepsAreOrderedRenumberedAndWalkedWithNextAndPrevious()
        {
            var container = NewContainer();
            var a = new WizardStep(new Step(container), "a", 9);
            var b = new WizardStep(new Step(container), "b", 5);
            // b and c share position 5; the expected order b, c shows that ties keep their input
            // order.
            var c = new WizardStep(new Step(container), "c", 5);
            var dropped = new WizardStep(null, "none", 1);

            var wizard = new WizardViewModel(container, new Log(), new WizardConfiguration(new[] { a, b, c, dropped }));

            Assert.Equal(new[] { "b", "c", "a" }, wizard.Steps.Select(x => x.Name));
            // Positions 9, 5 and 5 become 1, 2 and 3.
            Assert.Equal(new[] { 1, 2, 3 }, wizard.Steps.Select(x => x.Position));
            Assert.Same(b, wizard.SelectedStep);
            Assert.True(b.ViewModel.IsAwake);
            Assert.False(wizard.PreviousVisible);

            wizard.NextCommand.Execute(null);
            Assert.Same(c, wizard.SelectedStep);
            // Leaving a step puts its view model to sleep.
            Assert.False(b.ViewModel.IsAwake);

            ((Step)c.ViewModel).Configured = false;
            // Since c is not configured, Next leaves c selected and is hidden, even though a still
            // follows.
            wizard.NextCommand.Execute(null);
            Assert.Same(c, wizard.SelectedStep);
            Assert.False(wizard.NextVisible);

            wizard.PreviousCommand.Execute(null);
            Assert.Same(b, wizard.SelectedStep);
        }
    }
}
