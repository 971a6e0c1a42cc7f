/// <summary>
/// Where the asset bundles are: each entry is { file after ASSET_DOWN_URL, version }.
/// </summary>
public class AssetBundleDatas
{
	public string ASSET_DOWN_URL = "http://game.example/asset/";

	public string[][] PHOTO_ASSET_BUNDLE_DATA = {
		new string[] { "photo_album.unity3d", "1" }
	};

	// One bundle a girl, by girl number from 0.
	public string[][] GIRL_ASSET_BUNDLE_DATA = {
		new string[] { "girl_1.unity3d", "1" },
		new string[] { "girl_2.unity3d", "1" },
		new string[] { "girl_3.unity3d", "1" },
		new string[] { "girl_4.unity3d", "1" },
		new string[] { "girl_5.unity3d", "1" }
	};
}
