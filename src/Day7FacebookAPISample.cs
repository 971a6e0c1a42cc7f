/*
 * Draws a 200x100 button at the top-right that calls Day7FacebookAPI.Instance.OpenDay7FacebookAPI,
 * and logs whenever its OnReward event fires while enabled.
 */
using UnityEngine;

public class Day7FacebookAPISample : MonoBehaviour 
{
	void OnGUI() 
	{
		if(GUI.Button(new Rect(Screen.width - 200, 0, 200, 100), "페북 좋아요!!"))
		{
			Day7FacebookAPI.Instance.OpenDay7FacebookAPI();
		}
	}

	void OnEnable() 
	{
		Day7FacebookAPI.Instance.OnReward += Day7FacebookAPIOnReward;
	}

	void OnDisable() 
	{
		Day7FacebookAPI.Instance.OnReward -= Day7FacebookAPIOnReward;
	}

	void Day7FacebookAPIOnReward()
	{
		Debug.LogError("보상지급!!");
	}
}
