using UnityEngine;

/// <summary>
/// A screen script that takes the taps its ClickEventReceivers pass on.
/// </summary>
public abstract class EventManager : MonoBehaviour
{
	public abstract void OnClick (GameObject gui);
}
