using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using UniRx;

public class CountDownCoroutineRx : MonoBehaviour
{
	public CharacterStatusManager player;
	private System.IDisposable countDown;

	// Use this for initialization
	void Start ()
	{
		// Counts down from 30, logging each value once per second.
		countDown = Observable.FromCoroutine<int>(observer => CountDownCoroutine(observer, 30, player))
			.Subscribe(count => Debug.Log(count));
	}

	// The countdown runs on UniRx's dispatcher, so it is stopped with this component.
	void OnDestroy ()
	{
		if (countDown != null) countDown.Dispose ();
	}

	IEnumerator CountDownCoroutine(IObserver<int> observer, int startTime, CharacterStatusManager player)
	{
		int currentTime = startTime;
		while (currentTime > 0)
		{
			// While HP is zero or below, the count holds and the loop keeps waiting, so completion
			// waits until HP is positive again.
			if(player.HP > 0){
			observer.OnNext(currentTime--);//ここで値を通知している
			}

			yield return new WaitForSeconds(1f);
		}

		observer.OnCompleted();//ここで終了を通知している
	}
}
