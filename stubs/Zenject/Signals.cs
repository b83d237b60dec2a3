// Stand-in for Zenject's signals (Zenject): Listen, Unlisten and Fire, written from the game's calls.
// Not Zenject's code.
using System;
using System.Collections.Generic;

namespace Zenject
{
    public abstract class SignalBase<THandler>
    {
        private readonly List<THandler> _handlers = new List<THandler>();
        public void Listen(THandler handler) => _handlers.Add(handler);
        public void Unlisten(THandler handler) => _handlers.Remove(handler);

        // A copy: a handler may unlisten while the signal fires.
        protected THandler[] Handlers => _handlers.ToArray();
    }

    public abstract class Signal<TDerived> : SignalBase<Action>
    {
        public void Fire() => Array.ForEach(Handlers, handler => handler());
    }

    public abstract class Signal<TParam1, TDerived> : SignalBase<Action<TParam1>>
    {
        public void Fire(TParam1 p1) => Array.ForEach(Handlers, handler => handler(p1));
    }

    public abstract class Signal<TParam1, TParam2, TDerived> : SignalBase<Action<TParam1, TParam2>>
    {
        public void Fire(TParam1 p1, TParam2 p2) => Array.ForEach(Handlers, handler => handler(p1, p2));
    }
}
