using System;
using System.Collections.Generic;
using System.Linq;

namespace ALNEVIO.JaldaVia.Framework.Infrastructure
{
    /// <summary>
    /// Delivers a message to every handler registered for its runtime type or for a type it
    /// derives from or implements, so a message sent typed as object or through dynamic still
    /// reaches its listeners.
    /// </summary>
    public class Messenger : IMessenger
    {
        private readonly List<Registration> _registrations = new List<Registration>();

        public void Register<TMessage>(object recipient, Action<TMessage> action)
        {
            lock (_registrations)
            {
                _registrations.Add(new Registration(recipient, typeof(TMessage), message => action((TMessage)message)));
            }
        }

        /// <summary>
        /// The handlers are taken before delivery starts, so a handler may register or unregister
        /// while the message is delivered; a handler unregistered meanwhile is skipped.
        /// </summary>
        public void Send<TMessage>(TMessage message)
        {
            var messageType = message == null ? typeof(TMessage) : message.GetType();
            List<Registration> handlers;
            lock (_registrations)
            {
                handlers = _registrations.Where(r => r.MessageType.IsAssignableFrom(messageType)).ToList();
            }
            foreach (var handler in handlers)
            {
                if (!handler.Removed)
                    handler.Action(message);
            }
        }

        public void Unregister(object recipient)
        {
            lock (_registrations)
            {
                foreach (var registration in _registrations.Where(r => ReferenceEquals(r.Recipient, recipient)))
                    registration.Removed = true;
                _registrations.RemoveAll(r => r.Removed);
            }
        }

        private class Registration
        {
            public Registration(object recipient, Type messageType, Action<object> action)
            {
                Recipient = recipient;
                MessageType = messageType;
                Action = action;
            }

            public object Recipient { get; }

            public Type MessageType { get; }

            public Action<object> Action { get; }

            public bool Removed { get; set; }
        }
    }
}
