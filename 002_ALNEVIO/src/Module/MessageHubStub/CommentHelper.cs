using System.Linq;
using DataRepositoryShared;

namespace Module.MessageHubStub
{
    public static class CommentHelper
    {
        /// <summary>
        /// The comments of the current environment's model that are meant for its current user
        /// and that the user has not read yet.
        /// </summary>
        public static int UnreadComments()
        {
            var environment = ALNEVIO.JaldaVia.Framework.UI.Model.Environment.Current;
            return environment.Model.GetItems(RSEntityTypes.RSComment, true)
                .Count(x => x.User != null && x.User.ID == environment.CurrentUserID && !x.IsRead);
        }
    }
}
