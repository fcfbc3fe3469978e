/*
 * Enemy state machine that starts in Approach and moves to Patrol only from Approach. Line of
 * sight sends it to Attack, and the end of an attack returns it to Patrol. Destruction gives
 * Death, fleeing gives Flee, and other transitions are ignored. OnStateChanged fires only on a
 * real change of state.
 */
using UnityEngine;

public class Scrambles_EnemyFSM : EnemyFSM
{
	#region

	#endregion

	#region class methods

	public override void Init(OnStateChangedHandler inHandler)
	{
		base.Init(inHandler);

		_currentState = FSMState.Approach;
	}

	public override void DoTransition(StateTransition inTransition)
	{
		FSMState previousState = _currentState;

		switch(inTransition)
		{
		case StateTransition.Approach_Complete:
			{
				if(_currentState == FSMState.Approach)
					_currentState = FSMState.Patrol;
			}
			break;
		case StateTransition.Has_LOS:
			{
				_currentState = FSMState.Attack;
			}
			break;
		case StateTransition.Attack_Complete:
			{
				_currentState = FSMState.Patrol;
			}
			break;

		case StateTransition.Was_Destroyed:
			{
				_currentState = FSMState.Death;
			}
			break;
		case StateTransition.Do_Flee:
			{
				_currentState = FSMState.Flee;
			}
			break;
		}

		if(previousState != _currentState && OnStateChanged != null)
			OnStateChanged(_currentState);
	}

	#endregion
}
