/*
 * Base for enemy state machines: it holds the current FSMState and the callback set by Init. The
 * base DoTransition ignores every transition, so subclasses choose which transitions change state.
 */
using UnityEngine;

public class EnemyFSM : MonoBehaviour {
	
	public enum FSMState {Approach, Attack, Capture, Death, Flee, Frozen, Patrol, Reveal, Wait};
	
	public enum StateTransition {Start, Approach_Complete, Attack_Complete, Capture_Complete, Flee_Complete, Has_LOS, Do_Flee, Invoke_Timed, Invoke_Capture, 
		Was_Destroyed, Reveal_Complete, Was_Damaged, Interactive_Hit, Spawn_Enemies, Death_Complete, Enemies_Defeated}

    public delegate void OnStateChangedHandler(FSMState currentState);
	
	protected OnStateChangedHandler OnStateChanged;
	
	protected FSMState _currentState;
	
	public virtual void Init(OnStateChangedHandler inHandler) {
		OnStateChanged = inHandler;
	}
	
	public virtual void DoTransition(StateTransition inTransition) {}
}
