/*
 * The subjects do not replay, so a subscriber sees only states entered or exited after it
 * subscribes. Subscribe on the instance the Animator holds, found with GetBehaviour.
 */
using UnityEngine;
using UniRx;

/// <summary>
/// Passes the animator's state enter and exit on as observables.
/// </summary>
public class StateMachineObservalbes : StateMachineBehaviour
{
	private Subject<AnimatorStateInfo> onStateEnter = new Subject<AnimatorStateInfo> ();
	private Subject<AnimatorStateInfo> onStateExit = new Subject<AnimatorStateInfo> ();

	public IObservable<AnimatorStateInfo> OnStateEnterObservable { get { return onStateEnter; } }

	public IObservable<AnimatorStateInfo> OnStateExitObservable { get { return onStateExit; } }

	public override void OnStateEnter (Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		// OnNext runs subscribers synchronously, inside the Animator's update.
		onStateEnter.OnNext (stateInfo);
	}

	public override void OnStateExit (Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		onStateExit.OnNext (stateInfo);
	}
}
