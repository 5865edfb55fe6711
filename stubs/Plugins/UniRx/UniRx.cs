// Stand-in for the UniRx plug-in: Observable.FromCoroutine, Where, Subscribe and Subject.
// On Unity's .NET 3.5 profile UniRx brings its own IObserver/IObservable; here they stand in the
// global namespace so that files importing both System and UniRx resolve them as Unity did.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public interface IObserver<T>
{
	void OnNext (T value);
	void OnError (Exception error);
	void OnCompleted ();
}

public interface IObservable<T>
{
	IDisposable Subscribe (IObserver<T> observer);
}

namespace UniRx
{
	class AnonymousObserver<T> : IObserver<T>
	{
		readonly Action<T> next;
		readonly Action<Exception> error;
		readonly Action completed;
		public AnonymousObserver (Action<T> next, Action<Exception> error, Action completed) { this.next = next; this.error = error; this.completed = completed; }
		public void OnNext (T value) { next (value); }
		public void OnError (Exception e) { if (error != null) error (e); else throw e; }
		public void OnCompleted () { if (completed != null) completed (); }
	}

	class AnonymousObservable<T> : IObservable<T>
	{
		readonly Func<IObserver<T>, IDisposable> subscribe;
		public AnonymousObservable (Func<IObserver<T>, IDisposable> subscribe) { this.subscribe = subscribe; }
		public IDisposable Subscribe (IObserver<T> observer) { return subscribe (observer); }
	}

	class Disposable : IDisposable
	{
		Action dispose;
		public Disposable (Action dispose) { this.dispose = dispose; }
		public void Dispose () { var d = dispose; dispose = null; if (d != null) d (); }
	}

	/// <summary>Runs the coroutines of FromCoroutine, as UniRx's dispatcher object does.</summary>
	public class MainThreadDispatcher : MonoBehaviour
	{
		static MainThreadDispatcher instance;
		internal static MainThreadDispatcher Instance {
			get {
				if (!instance) {
					var go = new GameObject ("MainThreadDispatcher");
					DontDestroyOnLoad (go);
					instance = go.AddComponent<MainThreadDispatcher> ();
				}
				return instance;
			}
		}
	}

	public static class Observable
	{
		/// <summary>Each subscription runs the coroutine; disposing it stops the coroutine.</summary>
		public static IObservable<T> FromCoroutine<T> (Func<IObserver<T>, IEnumerator> coroutine)
		{
			return new AnonymousObservable<T> (observer => {
				var dispatcher = MainThreadDispatcher.Instance;
				var c = dispatcher.StartCoroutine (coroutine (observer));
				return new Disposable (() => { if (dispatcher) dispatcher.StopCoroutine (c); });
			});
		}
	}

	public static class ObservableExtensions
	{
		public static IObservable<T> Where<T> (this IObservable<T> source, Func<T, bool> predicate)
		{
			return new AnonymousObservable<T> (o => source.Subscribe (new AnonymousObserver<T> (x => { if (predicate (x)) o.OnNext (x); }, o.OnError, o.OnCompleted)));
		}
		public static IDisposable Subscribe<T> (this IObservable<T> source, Action<T> onNext)
		{
			return source.Subscribe (new AnonymousObserver<T> (onNext, null, null));
		}
		public static IDisposable Subscribe<T> (this IObservable<T> source, Action<T> onNext, Action onCompleted)
		{
			return source.Subscribe (new AnonymousObserver<T> (onNext, null, onCompleted));
		}
	}

	public class Subject<T> : IObservable<T>, IObserver<T>
	{
		readonly List<IObserver<T>> observers = new List<IObserver<T>> ();
		/// <summary>
		/// Unlike UniRx's Subject, this one does not stop after OnCompleted or OnError: its
		/// observers stay subscribed, later OnNext calls still reach them, and a later subscriber
		/// is not told that the subject has ended.
		/// </summary>
		public void OnNext (T value) { foreach (var o in observers.ToArray ()) o.OnNext (value); }
		public void OnError (Exception e) { foreach (var o in observers.ToArray ()) o.OnError (e); }
		public void OnCompleted () { foreach (var o in observers.ToArray ()) o.OnCompleted (); }
		public IDisposable Subscribe (IObserver<T> observer)
		{
			observers.Add (observer);
			return new Disposable (() => observers.Remove (observer));
		}
	}
}
