/*
 * Keeps one active state at a time, leaving and deactivating it before activating and entering the
 * next; choosing the already active state does nothing.
 */
using UnityEngine;

public class StateManager : MonoBehaviour {

	public StateBase activeState { get; private set;}

	public MenuState Menu;
	public GameState Game;
	public EndState End;

	public void ChangeState(StateBase state) {
		if(activeState == state)
			return;

		if(activeState != null) {
			activeState.LeaveState();
			activeState.gameObject.SetActive(false);
		}

		activeState = state;
		// Activated before EnterState because EnterState starts a coroutine, which Unity cannot
		// run on an inactive object.
		activeState.gameObject.SetActive(true);
		activeState.EnterState();
	}
}
