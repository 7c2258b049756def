// Stand-in for UniRx's ReactiveProperty (the package is not available here).
using System;
using System.Collections.Generic;

namespace UniRx
{
    public class ReactiveProperty<T> : IObservable<T>
    {
        private T _value;
        private readonly List<Action<T>> _observers = new List<Action<T>>();

        public ReactiveProperty()
        {
        }

        public ReactiveProperty(T initialValue)
        {
            _value = initialValue;
        }

        public T Value
        {
            get { return _value; }
            set
            {
                if (EqualityComparer<T>.Default.Equals(_value, value))
                {
                    return;
                }
                _value = value;
                foreach (Action<T> observer in _observers.ToArray())
                {
                    observer(value);
                }
            }
        }

        public IDisposable Subscribe(Action<T> onNext)
        {
            _observers.Add(onNext);
            onNext(_value);
            return new Subscription(() => _observers.Remove(onNext));
        }

        public override string ToString()
        {
            return _value == null ? "null" : _value.ToString();
        }

        private class Subscription : IDisposable
        {
            private readonly Action _dispose;

            public Subscription(Action dispose)
            {
                _dispose = dispose;
            }

            public void Dispose()
            {
                _dispose();
            }
        }
    }

    /// <summary>
    /// Subscribe takes the callback itself here; UniRx builds on System.IObservable&lt;T&gt;, whose
    /// Subscribe takes an IObserver&lt;T&gt;.
    /// </summary>
    public interface IObservable<T>
    {
        IDisposable Subscribe(Action<T> onNext);
    }
}
