// Stand-in for UniRx.ObservableExtensions / DisposableExtensions / UnityUIComponentExtensions (UniRx): subscribing, lifetime binding, Text binding.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace UniRx
{
    public static class ObservableExtensions
    {
        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext)
        {
            return System.ObservableExtensions.Subscribe(source, onNext);
        }
    }

    public static class DisposableExtensions
    {
        // Disposes `disposable` when the component's GameObject is destroyed.
        public static T AddTo<T>(this T disposable, Component component) where T : IDisposable
        {
            if (component == null)
            {
                disposable.Dispose();
                return disposable;
            }
            // Here the subscription ends at the first frame tick after the GameObject is
            // destroyed, unlike UniRx, which disposes it from the object's OnDestroy.
            FrameLoop.Bind(disposable, component.gameObject);
            return disposable;
        }
    }

    public static class UnityUIComponentExtensions
    {
        public static IDisposable SubscribeToText<T>(this IObservable<T> source, Text text)
        {
            return System.ObservableExtensions.Subscribe(source, x => text.text = x.ToString());
        }
    }
}
