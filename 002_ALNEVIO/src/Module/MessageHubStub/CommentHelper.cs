using System;

namespace Module.MessageHubStub
{
    public static class CommentHelper
    {
        public static int UnreadComments()
        {
            throw new NotImplementedException();
        }
    }
}
