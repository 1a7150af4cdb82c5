using System;

namespace ALNEVIO.JaldaVia.Framework.Infrastructure
{
    public class Messenger : IMessenger
    {
        public void Register<TMessage>(object recipient, Action<TMessage> action)
        {
            throw new NotImplementedException();
        }

        public void Send<TMessage>(TMessage message)
        {
            throw new NotImplementedException();
        }

        public void Unregister(object recipient)
        {
            throw new NotImplementedException();
        }
    }
}
