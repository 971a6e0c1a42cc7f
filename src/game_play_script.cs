/// <summary>
/// The play screen, as far as the other screens reach it: its gold view.
/// </summary>
public class game_play_script : UnityEngine.MonoBehaviour
{
	public TitleView titleView;

	public void viewGoldUI ()
	{
		titleView.viewGoldUI ();
	}
}
