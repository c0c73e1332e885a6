// Stands in for UniRx: observables run on the frame loop by a hidden dispatcher object.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UniRx
{
    public struct Unit { }

    public sealed class Scheduler
    {
        public static readonly Scheduler MainThreadIgnoreTimeScale = new Scheduler();
    }

    public static class Observable
    {
        public static IObservable<Unit> ReturnUnit() => new AnonymousObservable<Unit>(o =>
        {
            o.OnNext(default);
            o.OnCompleted();
            return new Subscription();
        });

        /// <summary>Emits each value after dueTime of unscaled time, counted from the next frame.</summary>
        public static IObservable<T> Delay<T>(this IObservable<T> source, TimeSpan dueTime, Scheduler scheduler) =>
            new AnonymousObservable<T>(o =>
            {
                var subscription = new Subscription();
                // Only values are passed on, so the source's completion never reaches the
                // observer, unlike UniRx, whose Delay also forwards OnCompleted after the delay.
                source.Subscribe(value =>
                {
                    // The scheduler argument is ignored and every delay counts unscaled time; in
                    // UniRx only Scheduler.MainThreadIgnoreTimeScale does that, while
                    // Scheduler.MainThread follows Time.timeScale.
                    double left = dueTime.TotalSeconds;
                    MainThreadDispatcher.Add(() =>
                    {
                        if (subscription.disposed)
                            return false;
                        left -= Time.unscaledDeltaTime;
                        if (left > 1e-5)
                            return true;
                        o.OnNext(value);
                        return false;
                    });
                });
                return subscription;
            });

        /// <summary>Emits the value at once, then each frame it differs, until the source is destroyed.</summary>
        public static IObservable<TProperty> ObserveEveryValueChanged<TSource, TProperty>(this TSource source,
            Func<TSource, TProperty> propertySelector) where TSource : class =>
            new AnonymousObservable<TProperty>(o =>
            {
                var subscription = new Subscription();
                TProperty last = propertySelector(source);
                o.OnNext(last);
                MainThreadDispatcher.Add(() =>
                {
                    // A destroyed source ends the watch silently here, unlike UniRx, which calls
                    // OnCompleted when the watched Unity object is destroyed.
                    if (subscription.disposed || source is UnityEngine.Object unityObject && !unityObject)
                        return false;
                    TProperty value = propertySelector(source);
                    if (!EqualityComparer<TProperty>.Default.Equals(value, last))
                        o.OnNext(last = value);
                    return true;
                });
                return subscription;
            });

        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext) =>
            source.Subscribe(new AnonymousObserver<T>(onNext));
    }

    public static class DisposableExtensions
    {
        /// <summary>Disposes the subscription when the component's object is destroyed.</summary>
        public static T AddTo<T>(this T disposable, Component component) where T : IDisposable
        {
            var trigger = component.GetComponent<ObservableDestroyTrigger>() ?? component.gameObject.AddComponent<ObservableDestroyTrigger>();
            trigger.disposables.Add(disposable);
            return disposable;
        }
    }

    internal class ObservableDestroyTrigger : MonoBehaviour
    {
        internal readonly List<IDisposable> disposables = new List<IDisposable>();

        private void OnDestroy() => disposables.ForEach(d => d.Dispose());
    }

    internal sealed class Subscription : IDisposable
    {
        internal bool disposed;

        public void Dispose() => disposed = true;
    }

    internal sealed class AnonymousObservable<T> : IObservable<T>
    {
        private readonly Func<IObserver<T>, IDisposable> subscribe;

        internal AnonymousObservable(Func<IObserver<T>, IDisposable> subscribe) => this.subscribe = subscribe;

        public IDisposable Subscribe(IObserver<T> observer) => subscribe(observer);
    }

    internal sealed class AnonymousObserver<T> : IObserver<T>
    {
        private readonly Action<T> onNext;

        internal AnonymousObserver(Action<T> onNext) => this.onNext = onNext;

        public void OnNext(T value) => onNext(value);

        public void OnError(Exception error) => throw error;

        public void OnCompleted() { }
    }

    /// <summary>The hidden object whose Update runs timers and watchers (false: done).</summary>
    internal class MainThreadDispatcher : MonoBehaviour
    {
        private static MainThreadDispatcher instance;
        private readonly List<(int frame, Func<bool> tick)> ticks = new List<(int, Func<bool>)>();

        internal static void Add(Func<bool> tick)
        {
            if (!instance)
                instance = new GameObject("MainThreadDispatcher").AddComponent<MainThreadDispatcher>();
            instance.ticks.Add((Time.frameCount, tick));
        }

        private void Update()
        {
            foreach (var item in ticks.ToArray())
            {
                if (item.frame >= Time.frameCount)
                    continue;
                bool keep = false;
                try { keep = item.tick(); }
                catch (Exception e) { Debug.LogException(e); }
                if (!keep)
                    ticks.Remove(item);
            }
        }
    }
}
