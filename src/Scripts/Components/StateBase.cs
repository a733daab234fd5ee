/*
 * Base for game states: on Start each one makes itself the active state through the state manager,
 * and it counts as active between EnterState and LeaveState, running DelayedRoutines as a
 * coroutine on entry.
 */
using UnityEngine;
using System.Collections;

public class StateBase : MonoBehaviour {

	public MenuPanel stateUI;

	public bool applyOnStart = true;
	public bool disableGameRootCheck;

	private bool _isActive;

	void OnEnable() {
		// instant switch;
		if(GameRoot.instance == null && !disableGameRootCheck) {
			Debug.LogWarning("AUTOMATIC SWITCH TO FIRST SCENE");
			Application.LoadLevel(0);
		}
	}

	void Start() {
		if (applyOnStart && GameRoot.instance != null)
			GameRoot.States.ChangeState(this);
	}

	public virtual void EnterState() {
		_isActive = true;
		StartCoroutine(DelayedRoutines());
	}

	public virtual IEnumerator DelayedRoutines() {
		yield return null;
	}

	public virtual void LeaveState() {
		_isActive = false;
	}

	public bool isActive {
		get {
			return _isActive;
		}
	}
}
