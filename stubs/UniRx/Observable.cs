// Stand-in for UniRx's Subject and the Observable operators Empty and Where (the package is not available here).
using System;
using System.Collections.Generic;

namespace UniRx
{
    public class Subject<T> : IObservable<T>
    {
        private readonly List<Action<T>> _observers = new List<Action<T>>();

        public void OnNext(T value)
        {
            foreach (Action<T> observer in _observers.ToArray())
            {
                observer(value);
            }
        }

        public IDisposable Subscribe(Action<T> onNext)
        {
            _observers.Add(onNext);
            return new Disposable(() => _observers.Remove(onNext));
        }

        private class Disposable : IDisposable
        {
            private readonly Action _dispose;

            public Disposable(Action dispose)
            {
                _dispose = dispose;
            }

            public void Dispose()
            {
                _dispose();
            }
        }
    }

    public static class Observable
    {
        /// <summary>
        /// A sequence with no values.
        /// </summary>
        public static IObservable<T> Empty<T>()
        {
            // A subscriber here never hears anything; UniRx's Empty completes at once, and this
            // stub has no completion to send.
            return new Subject<T>();
        }

        /// <summary>
        /// The values of the source that pass the predicate.
        /// </summary>
        public static IObservable<T> Where<T>(this IObservable<T> source, Func<T, bool> predicate)
        {
            return new Filtered<T>(source, predicate);
        }

        private class Filtered<T> : IObservable<T>
        {
            private readonly IObservable<T> _source;
            private readonly Func<T, bool> _predicate;

            public Filtered(IObservable<T> source, Func<T, bool> predicate)
            {
                _source = source;
                _predicate = predicate;
            }

            public IDisposable Subscribe(Action<T> onNext)
            {
                return _source.Subscribe(value =>
                {
                    if (_predicate(value))
                    {
                        onNext(value);
                    }
                });
            }
        }
    }
}
