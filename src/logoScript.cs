/*
 * Shows the logo after one second, waits three more, then replaces the scene with the intro when
 * the plugin's permission check passes, otherwise with the permission scene.
 */
using UnityEngine;
using System.Collections;

public class LogoScript : MonoBehaviour {
	public GameObject logoObj;

	// Use this for initialization
	void Start () {
			StartCoroutine(GoMain () );
	}
	
	IEnumerator GoMain() {
		yield return new WaitForSeconds(1f);
		logoObj.SetActive (true);
		yield return new WaitForSeconds(3f);
		

		if(SA.Common.Pattern.Singleton<BecomeAdPlugin>.Instance.checkPermission ()) {
			BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_REPLACE,"scene_intro",null,.5f);
		}else{
			BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_REPLACE,"scene_permission",null,.5f);
		}
	}

}
