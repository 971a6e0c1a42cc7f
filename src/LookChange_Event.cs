/// <summary>
/// The look change screen, as far as the other screens reach it: its gold view.
/// </summary>
public class LookChange_Event : UnityEngine.MonoBehaviour
{
	public static int sceneFlag;

	public TitleView titleView;

	public void viewGoldUI ()
	{
		titleView.viewGoldUI ();
	}
}
