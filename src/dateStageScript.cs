/// <summary>
/// The date stage screen, as far as the other screens reach it: its gold view.
/// </summary>
public class dateStageScript : UnityEngine.MonoBehaviour
{
	public TitleView titleView;

	public void viewGoldUI ()
	{
		titleView.viewGoldUI ();
	}
}
