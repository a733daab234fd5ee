/*
 * Trigger that shows a localized message when a collider tagged Player enters. The activated flag
 * blocks repeats until any collider exits.
 */
using UnityEngine;

public class ShowMessageCommand : MonoBehaviour {

	public string messageText;

    bool activated;
	
	void OnTriggerEnter(Collider other) {
		if(other.CompareTag("Player")) {
            if (!activated)
            {
                activated = true;
                GameRoot.UI.ShowMessage(GameRoot.Local.GetText(messageText));
            }
		}
	}

    void OnTriggerExit(Collider other)
    {
        activated = false;
    }
	
}
