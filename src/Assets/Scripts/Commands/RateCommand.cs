/*
 * On click, opens a store page and, if the stored RateReward flag is still set (it defaults to
 * true), clears it.
 */
using UnityEngine;

public class RateCommand : ButtonCommand {

	public override void Execute()
	{
		Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.racer");
        if(PlayerPrefsExt.GetBool(PlayerPrefsExt.PrefKeys.RateReward, true))
        {
            PlayerPrefsExt.SetBool(PlayerPrefsExt.PrefKeys.RateReward, false);
        }
	}
}
