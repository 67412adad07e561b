// Stand-in for UniRx.Observable (UniRx reactive extensions for Unity): frame-loop sources and the operators src calls.
using System;
using System.Collections.Generic;
using UnityEngine;
using Rx = System.Reactive.Linq.Observable;

namespace UniRx
{
    public static class Observable
    {
        // Emits Time.frameCount once a frame (on Engine.OnUpdate, after Update), from the next frame tick on.
        public static IObservable<long> EveryUpdate()
        {
            return new FrameSource(() => () => Time.frameCount);
        }

        // Emits 0, 1, 2, ... each time `period` of scaled game time has passed (at most once a frame).
        public static IObservable<long> Interval(TimeSpan period)
        {
            float seconds = (float)period.TotalSeconds;
            return new FrameSource(() =>
            {
                float acc = 0;
                long n = 0;
                return () =>
                {
                    acc += Time.deltaTime;
                    if (acc < seconds - 1e-5f) return null; // float frame times drift
                    acc -= seconds;
                    return n++;
                };
            });
        }

        public static IObservable<T> Where<T>(this IObservable<T> source, Func<T, bool> predicate)
        {
            return Rx.Where(source, predicate);
        }

        public static IObservable<T> SkipWhile<T>(this IObservable<T> source, Func<T, bool> predicate)
        {
            return Rx.SkipWhile(source, predicate);
        }

        public static IObservable<TR> Select<T, TR>(this IObservable<T> source, Func<T, TR> selector)
        {
            return Rx.Select(source, selector);
        }

        public static IObservable<T> DistinctUntilChanged<T>(this IObservable<T> source)
        {
            return Rx.DistinctUntilChanged(source);
        }

        public static IObservable<T> DistinctUntilChanged<T, TKey>(this IObservable<T> source, Func<T, TKey> keySelector)
        {
            return Rx.DistinctUntilChanged(source, keySelector);
        }
    }

    // A cold source driven by the frame loop: each subscription gets its own ticker, which
    // returns the value to emit this frame, or null for none.
    internal sealed class FrameSource : IObservable<long>
    {
        readonly Func<Func<long?>> makeTicker;

        public FrameSource(Func<Func<long?>> makeTicker)
        {
            this.makeTicker = makeTicker;
        }

        public IDisposable Subscribe(IObserver<long> observer)
        {
            var ticker = makeTicker();
            return FrameLoop.Add(() =>
            {
                var v = ticker();
                if (v.HasValue) observer.OnNext(v.Value);
            });
        }
    }

    // One handler on Engine.OnUpdate: first ends subscriptions bound (AddTo) to destroyed
    // GameObjects, then ticks the live frame sources in subscription order.
    internal static class FrameLoop
    {
        sealed class Entry : IDisposable
        {
            public Action tick;
            public bool disposed;
            public void Dispose() { disposed = true; }
        }

        sealed class Binding
        {
            public IDisposable disposable;
            public GameObject owner;
        }

        static readonly List<Entry> entries = new List<Entry>();
        static readonly List<Binding> bindings = new List<Binding>();

        static FrameLoop()
        {
            Engine.OnUpdate += Tick;
            Engine.OnReset += Reset;
        }

        internal static IDisposable Add(Action tick)
        {
            var e = new Entry { tick = tick };
            entries.Add(e);
            return e;
        }

        internal static void Bind(IDisposable disposable, GameObject owner)
        {
            bindings.Add(new Binding { disposable = disposable, owner = owner });
        }

        // Engine.Reset starts a new world: the old world's subscriptions end.
        static void Reset()
        {
            foreach (var e in entries) e.disposed = true;
            entries.Clear();
            bindings.Clear();
        }

        // An exception thrown by a subscriber is logged like Unity does and ends that subscription.
        static void Tick()
        {
            foreach (var b in bindings.ToArray())
            {
                if (b.owner == null)
                {
                    bindings.Remove(b);
                    b.disposable.Dispose();
                }
            }
            entries.RemoveAll(e => e.disposed);
            foreach (var e in entries.ToArray())
            {
                if (e.disposed) continue;
                try { e.tick(); }
                catch (Exception ex)
                {
                    e.disposed = true;
                    Engine.LogException(ex);
                }
            }
        }
    }
}
