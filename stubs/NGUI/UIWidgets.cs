// Stand-in for NGUI's widgets UIWidget, UILabel, UISprite and UI2DSprite (plug-in not served by any registry): only what the game calls.
using UnityEngine;

public class UIWidget : MonoBehaviour {
	public float alpha = 1f;
}

public class UILabel : UIWidget {
	public string text = "";
}

public class UISprite : UIWidget {
	public string spriteName;
}

public class UI2DSprite : UIWidget {
	public Sprite sprite2D;
}
