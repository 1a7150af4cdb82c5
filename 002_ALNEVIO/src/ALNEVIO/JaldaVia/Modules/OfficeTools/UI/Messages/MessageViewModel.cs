/*
 * Holds the model's comment items as a list, together with the one selected from it. Setting
 * SelectedMessage stores any object and raises a change notice.
 */
using System.Collections.Generic;
using System.Linq;
using ALNEVIO.JaldaVia.Framework.UI.Model;
using ALNEVIO.JaldaVia.Framework.UI.ViewModel;
using DataRepositoryShared;

namespace ALNEVIO.JaldaVia.Modules.OfficeTools.UI.Messages
{
    /// <summary>
    /// Lists the model's messages (comment items) and shows the selected one.
    /// </summary>
    public class MessageViewModel : ViewModelBase, IMessageViewModel
    {
        private object selectedMessage;

        public MessageViewModel(IUnityContainer container, IEnvironment environment) : base(container)
        {
            // Read once here, so comments added to the model later appear only in a new view
            // model.
            Messages = environment.Model.GetItems(RSEntityTypes.RSComment, true).ToList();
        }

        public List<dynamic> Messages { get; }

        public object SelectedMessage
        {
            get { return selectedMessage; }
            set
            {
                selectedMessage = value;
                NotifyPropertyChanged(() => SelectedMessage);
            }
        }
    }
}
