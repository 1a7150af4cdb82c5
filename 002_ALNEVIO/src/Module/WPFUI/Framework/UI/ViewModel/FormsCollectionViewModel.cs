/*
 * Groups open form records by producing unit and drives which form is shown in a popup. The
 * constructor builds one FormsCollection per producing unit, then files each uncompleted form
 * record under the unit named inside its JSON, keeping only recent ones. SelectedProducingUnit
 * picks which unit's list the Forms and SelectedFormUI properties read. OpenForm puts the previous
 * form's view model to sleep before waking the new one. Active, set by the base sleep and wake
 * hooks, decides whether AddForm brings a new form to the front at once.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using DataRepositoryShared;
using GalaSoft.MvvmLight.Command;
using ALNEVIO.JaldaVia.Framework.Data.Model;
using ALNEVIO.JaldaVia.Framework.Infrastructure;
using ALNEVIO.JaldaVia.Framework.UI.Model;
using ALNEVIO.JaldaVia.Framework.UI.ViewModel;
using ALNEVIO.JaldaVia.Utils;
using Microsoft.Practices.Unity;
using Newtonsoft.Json.Linq;

namespace Module.WPFUI.Framework.UI.ViewModel
{
    public class FormsCollectionViewModel : ViewModelBase
    {
        private readonly ILog log;
        private readonly IUnityContainer container;
        private readonly IEnvironment environment;

        private IRSProxyItem selectedProducingUnit;

        public FormsCollectionViewModel(IUnityContainer container, ILog log, IEnvironment environment) : base(container)
        {
            this.log = log;
            this.container = container;
            this.environment = environment;

            FormSelectedCommand = new RelayCommand<FormUI>(x => FormSelected(x));

            // Units come from the terminal's ProducingUnits when that property exists, otherwise
            // from every producing unit in the model; each unit starts with an empty collection.
            foreach (var x in TypeHelper.PropertyExists(this.environment.Terminal, "ProducingUnits") ? this.environment.Terminal.ProducingUnits : this.environment.Model.GetItems(RSEntityTypes.RSProducingUnit, true))
            {
                FormsCollections.Add(x, new FormsCollection());
            }

            // The first key in dictionary enumeration order becomes the selected unit; the getters
            // below index the dictionary with this key.
            SelectedProducingUnit = FormsCollections.FirstOrDefault().Key;

            // Only records with no completion date are kept, oldest creation date first, so each
            // unit's list stays in creation order.
            var items = this.environment.Model.GetItems(RSEntityTypes.RSFormData, true).Cast<dynamic>()
                .Where(x => x.LastCompletedDate == null)
                .OrderBy(x => x.LastCreateDate);

            foreach (var i in items)
            {
                try
                {
                    dynamic data = JObject.Parse(i.Value);

                    // The owning unit's key is the Data of the field whose FieldID equals this
                    // fixed value; a missing field gives null, new Guid then throws, and the catch
                    // below logs and skips that record.
                    var forUnitKey = ((JArray)data.Fields).Where(x => x.Value<string>("FieldID") == "bc72487f-6310-462c-9095-f63eca76ce99").Select(x => x.Value<string>("Data")).FirstOrDefault();

                    var producingUnit = this.environment.Model.GetItem(new Guid(forUnitKey));

                    if (producingUnit != null && FormsCollections.ContainsKey(producingUnit))
                    {
                        FormsCollection unitForms = FormsCollections[producingUnit];

                        // A nonzero FormsDisplayTime on the unit replaces the collection's own
                        // value before the age check.
                        if (TypeHelper.PropertyExists(producingUnit, "FormsDisplayTime") && producingUnit.FormsDisplayTime != null && producingUnit.FormsDisplayTime != 0) unitForms.FormsDisplayTime = producingUnit.FormsDisplayTime;

                        // Keeps only forms created within the last FormsDisplayTime days; for
                        // example, with 7 a form created 8 days ago is left out.
                        if (producingUnit != null && i.LastCreateDate > DateTime.Now.AddDays(-unitForms.FormsDisplayTime))
                        {
                            unitForms.FormsUIs.Add(new FormUI()
                            {
                                FormData = i,
                                FormID = data.FormID.Value,
                                ProducingUnit = producingUnit
                            });
                        }
                    }
                }
                catch (Exception e)
                {
                    log.Error("Error adding formData", e, nameof(FormsCollectionViewModel));
                }

                UpdateUI();
            }
        }

        private void UpdateUI()
        {
            // Forms builds a fresh copy on every read, so raising its change notice is what makes
            // bindings pick up additions and removals.
            NotifyPropertyChanged("Forms");
        }

        public RelayCommand<FormUI> FormSelectedCommand { get; }

        public IRSProxyItem SelectedProducingUnit
        {
            get
            {
                return selectedProducingUnit;
            }
            set
            {
                selectedProducingUnit = value;

                NotifyPropertyChanged("Forms");

                // Brings back the form last selected for this unit, so switching units returns to
                // where the user was.
                if (value != null && FormsCollections.ContainsKey(value))
                {
                    if (FormsCollections[value].SelectedFormUI != null) SelectedFormUI = FormsCollections[value].SelectedFormUI;
                }
            }
        }

        public FormUI SelectedFormUI
        {
            get
            {
                // Each unit remembers its own selection, so this reads and writes through the
                // selected unit's collection.
                return FormsCollections[SelectedProducingUnit].SelectedFormUI;
            }
            private set
            {
                FormsCollections[SelectedProducingUnit].SelectedFormUI = value;
                NotifyPropertyChanged("SelectedFormUI");
            }
        }

        public ObservableCollection<FormUI> Forms
        {
            get
            {
                return new ObservableCollection<FormUI>(FormsCollections[SelectedProducingUnit].FormsUIs);
            }
        }

        public Dictionary<IRSProxyItem, FormsCollection> FormsCollections { get; set; } = new Dictionary<IRSProxyItem, FormsCollection>();

        public bool Active { get; set; } = false;

        private void CloseSelectedForm()
        {
            try
            {
                if (FormsCollections[SelectedProducingUnit].SelectedFormUI != null)
                {
                    // Sleeps the outgoing form's view model; any failure is logged so that opening
                    // the next form still goes ahead.
                    FormsCollections[SelectedProducingUnit].SelectedFormUI.FormVM.Sleep();
                }
            }
            catch (Exception e)
            {
                log.Error("Failed to get Form to sleep.", e, "CloseSelectedForm");
            }
        }

        public void AddForm(dynamic formVM, IRSProxyItem producingUnit)
        {
            var formUI = new FormUI()
            {
                FormVM = formVM,
                FormData = formVM.FormData,
                ProducingUnit = producingUnit
            };

            // The unit must already be a key in FormsCollections, or the indexer throws.
            FormsCollections[producingUnit].FormsUIs.Add(formUI);

            // While the popup is inactive, the new form's unit is selected and the form is opened;
            // while it is active, the form is only appended to its unit's list.
            if (!Active)
            {
                SelectedProducingUnit = producingUnit;
                OpenForm(formUI);
            }

            UpdateUI();
        }

        public void RemoveForm(IRSProxyItem formVM)
        {
            // Searches only the selected unit's forms and matches them by FormVM reference.
            var formUI = FormsCollections[SelectedProducingUnit].FormsUIs.FirstOrDefault(x => x.FormVM == formVM);
            // Picks the form before the removed one; for example, removing index 3 reopens index 2
            // and removing index 0 reopens the new first item. A form that is not found gives
            // IndexOf -1, and Math.Max turns that into 0.
            var selectedIndex = Math.Max(FormsCollections[SelectedProducingUnit].FormsUIs.IndexOf(formUI) - 1, 0);

            FormsCollections[SelectedProducingUnit].FormsUIs.Remove(formUI);

            if (FormsCollections[SelectedProducingUnit].FormsUIs.Count > 0)
            {
                UpdateUI();
                OpenForm(FormsCollections[SelectedProducingUnit].FormsUIs.ElementAtOrDefault(selectedIndex));
            }
            else
            {
                // When the unit has no forms left, the popup window is closed.
                PopupService?.CloseWindow();
            }
        }

        private void OpenForm(FormUI formUI)
        {
            CloseSelectedForm();

            // Load the form for the current pop up.
            SelectedFormUI = formUI;

            try
            {
                // A null formUI or FormVM throws here, and the catch logs it.
                SelectedFormUI.FormVM.Wakeup();
            }
            catch (Exception e)
            {
                log.Error("Failed to get form to wakeup.", e, nameof(FormsCollectionViewModel));
            }

            UpdateUI();
        }

        private void FormSelected(FormUI obj)
        {
            OpenForm(obj);
        }

        protected override void GoingToSleep()
        {
            // Once cleared, later AddForm calls only append forms instead of switching the view.
            Active = false;

            base.GoingToSleep();
        }

        protected override void WakingUp()
        {
            Active = true;

            // On wake, reopens the remembered form, or the unit's first form if none was chosen.
            if (FormsCollections[SelectedProducingUnit].SelectedFormUI == null)
            {
                OpenForm(FormsCollections[SelectedProducingUnit].FormsUIs.FirstOrDefault());
            }
            else
            {
                OpenForm(FormsCollections[SelectedProducingUnit].SelectedFormUI);
            }

            base.WakingUp();
        }
    }
}
