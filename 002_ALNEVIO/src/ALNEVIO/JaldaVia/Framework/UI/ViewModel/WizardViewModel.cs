/*
 * Drives a multi-step wizard. The constructor keeps only the configured steps that have a view
 * model, sorts them by Position and then Name, and renumbers them 1..n. It then opens either the
 * first step or the furthest step reachable before the first unconfigured one. Only the selected
 * step is awake and subscribed to its ConfigurationValid and ConfigurationInvalid events; OpenStep
 * and CloseSelectedStep move that subscription from one step to the next. Each step's Clickable
 * flag decides whether StepSelectedCommand can open it, and the flags are recomputed whenever the
 * selection or a step's validity changes.
 */
using GalaSoft.MvvmLight.Command;
using ALNEVIO.JaldaVia.Framework.Infrastructure;
using Microsoft.Practices.Unity;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ALNEVIO.JaldaVia.Framework.UI.ViewModel
{
    public class WizardViewModel : ViewModelBase
    {
        #region Private Members

        private readonly ILog log;
        private readonly IUnityContainer container;

        private WizardStep selectedStep;
        /// <summary>
        /// May be null. When it returns false, Finish leaves the wizard open.
        /// </summary>
        private Func<bool> wizardFinishedCallback;
        #endregion

        #region Public Properties

        public List<WizardStep> Steps { get; }

        public RelayCommand<WizardStep> StepSelectedCommand { get; }
        public RelayCommand NextCommand { get; }
        public RelayCommand PreviousCommand { get; }

        public WizardStep SelectedStep
        {
            get
            {
                return selectedStep;
            }

            private set
            {

                selectedStep = value;
                NotifyPropertyChanged("SelectedStep");
            }
        }
        #endregion

        public WizardViewModel(IUnityContainer container, ILog log, WizardConfiguration configuration) : base(container)
        {
            this.log = log;
            this.container = container;

            wizardFinishedCallback = configuration?.WizardFinishedCallback;
            var wizardSteps = configuration?.Steps?.ToList();
            // Steps without a view model are dropped, and equal positions are ordered by Name. A
            // null configuration, null steps, or no usable steps all end in ArgumentException.
            var steps = wizardSteps?.Where(x => x.ViewModel != null).OrderBy(x => x.Position).ThenBy(x => x.Name).ToList();
            if (steps == null || !steps.Any())
                throw new ArgumentException("steps cannot be null or empty");

            // Renumbers the sorted steps consecutively. For example, positions 10, 20, 20 become
            // 1, 2, 3, so later Position comparisons work on distinct values.
            for (var i = 0; i < steps.Count; i++)
            {
                steps.ElementAt(i).Position = i + 1;
            }
            Steps = steps.OrderBy(x => x.Position).ToList();

            // The commands are created after this, so they are still null while the first step is
            // opened.
            if (configuration.OpenFirstUnvalidValidStep)
                OpenFirstUnvalidValidStep();
            else
                OpenStep(Steps.First());

            StepSelectedCommand = new RelayCommand<WizardStep>(StepSelected);
            NextCommand = new RelayCommand(Next);
            PreviousCommand = new RelayCommand(Previous);
        }

        private void OpenFirstUnvalidValidStep()
        {
            // Marks steps clickable in order, up to and including the first one that is not
            // configured. For example, with steps 1 to 3 configured as true, false, true, steps 1
            // and 2 become clickable. The method then opens the clickable step with the highest
            // Position.
            foreach(var step in Steps)
            {
                step.Clickable = true;
                if (!step.ViewModel.IsConfigured())
                {
                    break;
                }
            }

            OpenStep(Steps.OrderByDescending(x => x.Position).FirstOrDefault(x => x.Clickable));
        }

        private void Previous()
        {
            var step = GetPreviousStep();
            if (step != null)
                OpenStep(step);
        }

        private void CloseSelectedStep()
        {
            try
            {
                if (selectedStep != null)
                {
                    // Detaching the handlers first means the wizard stops reacting to this step's
                    // validity events. A failure here is logged and does not stop the next step
                    // from opening.
                    selectedStep.ViewModel.ConfigurationInvalid -= ViewModel_ConfigurationInvalid;
                    selectedStep.ViewModel.ConfigurationValid -= ViewModel_ConfigurationValid;
                    selectedStep.ViewModel.Sleep();
                }
            }
            catch (Exception ex)
            {
                log.Error("Failed to get step to sleep.", ex, "Wizard");
            }
        }

        private void OpenStep(WizardStep step)
        {
            // Before anything has been selected, any step can be opened. After that, only
            // clickable steps can be opened, and reopening the current step does nothing.
            if((selectedStep == null || step.Clickable) && selectedStep != step)
            {
                step.Clickable = true;
                CloseSelectedStep();
                step.ViewModel.ConfigurationInvalid += ViewModel_ConfigurationInvalid;
                step.ViewModel.ConfigurationValid += ViewModel_ConfigurationValid;
                try
                {
                    // A failed Wakeup is logged, and the step still becomes the selected one.
                    step.ViewModel.Wakeup();
                }
                catch (Exception ex)
                {
                    log.Error("Failed to get step to wakeup.", ex, "Wizard");
                }
                SelectedStep = step;

                // Recomputed after SelectedStep changes because the rule is measured from the
                // selected step. The notifications that follow refresh the computed navigation
                // properties.
                EvaluateClickable();

                NotifyPropertyChanged("NextVisible");
                NotifyPropertyChanged("FinishVisible");
                NotifyPropertyChanged("PreviousVisible");
            }
        }

        /// <summary>
        /// Starting at the selected step and going forward, steps stay clickable up to and
        /// including the first unconfigured one, and every later step is not clickable. Earlier
        /// steps keep their flags. For example, with step 2 selected and step 3 unconfigured, steps
        /// 2 and 3 are clickable and step 4 is not.
        /// </summary>
        private void EvaluateClickable()
        {
            var invalidStepFound = false;
            foreach (var item in Steps)
            {
                if (item.Position >= SelectedStep.Position)
                {
                    if (!invalidStepFound)
                        item.Clickable = true;
                    else
                        item.Clickable = false;

                    if (!item.ViewModel.IsConfigured())
                        invalidStepFound = true;
                }
            }
        }

        /// <summary>
        /// Both handlers do the same work, because Next and Finish visibility and Clickable all
        /// re-read IsConfigured.
        /// </summary>
        private void ViewModel_ConfigurationValid(object sender, EventArgs e)
        {
            NotifyPropertyChanged("NextVisible");
            NotifyPropertyChanged("FinishVisible");
            EvaluateClickable();
        }

        private void ViewModel_ConfigurationInvalid(object sender, EventArgs e)
        {
            NotifyPropertyChanged("NextVisible");
            NotifyPropertyChanged("FinishVisible");
            EvaluateClickable();
        }

        private void Next()
        {
            // Nothing happens while the current step is not configured.
            if (SelectedStep.ViewModel.IsConfigured())
            {
                var nextStep = GetNextStep();
                if (nextStep != null)
                    OpenStep(nextStep);
                else
                {
                    if (wizardFinishedCallback != null)
                    {
                        // If the callback returns false, the current step stays awake and the
                        // window stays open.
                        if (!wizardFinishedCallback())
                            return;
                    }
                    CloseSelectedStep();
                    PopupService.CloseWindow();
                }
            }
        }

        private WizardStep GetNextStep()
        {
            // Returns null on the last step; that is what turns Next into Finish.
            return Steps.OrderBy(x => x.Position).FirstOrDefault(x => x.Position > SelectedStep.Position);
        }

        private WizardStep GetPreviousStep()
        {
            return Steps.OrderByDescending(x => x.Position).FirstOrDefault(x => x.Position < SelectedStep.Position);
        }

        public bool NextVisible
        {
            // At most one of NextVisible and FinishVisible is true, and both are false while the
            // current step is not configured.
            get { return GetNextStep() != null && SelectedStep.ViewModel.IsConfigured(); }
        }

        public bool FinishVisible
        {
            get { return GetNextStep() == null && SelectedStep.ViewModel.IsConfigured(); }
        }

        public bool PreviousVisible
        {
            get { return GetPreviousStep() != null; }
        }

        private void StepSelected(WizardStep obj)
        {
            this.OpenStep(obj);
        }

        protected override void Dispose(bool disposing)
        {
            // Disposes the view model of every step, not only the selected one, before the base
            // class is disposed.
            foreach(var step in Steps)
            {
                step.ViewModel?.Dispose();
            }
            base.Dispose(disposing);
        }
    }

    public class WizardConfiguration
    {
        public WizardConfiguration(IEnumerable<WizardStep> steps, bool openLastValidStep = false, Func<bool> wizardFinishedCallback = null)
        {
            Steps = steps;
            // The openLastValidStep argument is what sets OpenFirstUnvalidValidStep.
            OpenFirstUnvalidValidStep = openLastValidStep;
            WizardFinishedCallback = wizardFinishedCallback;
        }

        public IEnumerable<WizardStep> Steps
        {
            get;
            set;
        }

        public bool OpenFirstUnvalidValidStep
        {
            get;
            set;
        }

        public Func<bool> WizardFinishedCallback
        {
            get;
            set;
        }
    }

}
