/*
 * Base class for button commands. On enable it hooks the Button on the same object to Execute and
 * calls Activate. On disable it unhooks it and calls Deactivate.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonCommand : MonoBehaviour {

	protected Button button;
	
	void OnEnable() {
		button = GetComponent<Button>();
		button.onClick.AddListener(Execute);
		
		Activate();
	}
	
	void OnDisable() {
		button.onClick.RemoveListener(Execute);
		Deactivate();
	}
	
	public virtual void Execute() {
		
	}
	
	public virtual void Activate() {
	}
	
	public virtual void Deactivate() {
	}
	
}
