/*
 * State machine that starts in Approach. Approach_Complete moves to Patrol only from Approach,
 * Invoke_Timed goes to Attack, Attack_Complete goes to Patrol, and Was_Destroyed goes to Death.
 * Only the first of these checks the current state, and the callback fires only on a real change.
 */
using UnityEngine;

public class LilChip_EnemyFSM : EnemyFSM {
	public override void Init(OnStateChangedHandler inHandler) {
		base.Init(inHandler);
		
		_currentState = FSMState.Approach;
	}
	
	public override void DoTransition(StateTransition inTransition) {
		FSMState oldState = _currentState;
		
		switch(inTransition) {
		case StateTransition.Approach_Complete :
			if (_currentState == FSMState.Approach)
				_currentState = FSMState.Patrol;
			break;
		case StateTransition.Attack_Complete :
			_currentState = FSMState.Patrol;
			break;
		case StateTransition.Invoke_Timed :
			_currentState = FSMState.Attack;
			break;
		case StateTransition.Was_Destroyed :
			_currentState = FSMState.Death;
			break;
		}
		
		if (oldState != _currentState) {
			if (OnStateChanged != null)
				OnStateChanged(_currentState);
		}
	}
}
