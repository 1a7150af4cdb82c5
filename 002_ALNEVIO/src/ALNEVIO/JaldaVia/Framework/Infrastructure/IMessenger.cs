/*
 * Declares message passing keyed by message type; LicenseHandler sends LicenseLoadedMessage
 * through it.
 */
using System;

namespace ALNEVIO.JaldaVia.Framework.Infrastructure
{
    public interface IMessenger
    {
        void Register<TMessage>(object recipient, Action<TMessage> action);

        void Send<TMessage>(TMessage message);

        void Unregister(object recipient);
    }
}
