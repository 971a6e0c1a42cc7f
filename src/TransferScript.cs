using UnityEngine;

/// <summary>
/// The transfer popup, with its own gold view. Its OK leads to the transfer notice on the home screen.
/// </summary>
public class TransferScript : EventManager
{
	public TitleView titleView;

	public override void OnClick (GameObject gui)
	{
		bool bOK = "btn_ok".Equals (gui.name);
		iGoSingleTone<Popup>.Instance.ClosPopUP (bOK);
		if (bOK)
		{
			MonoSingleton<HomeScript>.Instance.OpenTransferNotice ();
		}
	}
}
