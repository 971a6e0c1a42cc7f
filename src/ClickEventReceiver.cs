using UnityEngine;

/// <summary>
/// Passes a tap on its object to the Reciver's EventManager, with the tapped object.
/// </summary>
public class ClickEventReceiver : MonoBehaviour
{
	public GameObject Reciver;

	void OnClick ()
	{
		Reciver.GetComponent<EventManager> ().OnClick (gameObject);
	}
}
