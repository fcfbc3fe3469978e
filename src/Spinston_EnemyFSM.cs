/*
 * Enemy state machine that starts in Approach and goes to Patrol only from Approach. Either line
 * of sight or an invoked capture sends it to Capture, a completed capture gives Flee, and
 * destruction gives Death. Other transitions leave the state alone, and OnStateChanged fires only
 * on a real change.
 */
using UnityEngine;

public class Spinston_EnemyFSM : EnemyFSM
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
				_currentState = FSMState.Capture;
			}
			break;
		case StateTransition.Invoke_Capture:
			{
				_currentState = FSMState.Capture;
			}
			break;
		case StateTransition.Capture_Complete:
			{
				_currentState = FSMState.Flee;
			}
			break;
		case StateTransition.Was_Destroyed:
			{
				_currentState = FSMState.Death;
			}
			break;
		}

		if(previousState != _currentState && OnStateChanged != null)
			OnStateChanged(_currentState);
	}

	#endregion
}
