/*
 * Passes an event's source and arguments of type T onward.
 */
using System;

namespace BelsaNex.ClientFramework.Threading.Messaging
{
public interface IMessageDispatcher<T> where T : EventArgs
{
    void Dispatch(Object source, T eventArgs);
}
}
