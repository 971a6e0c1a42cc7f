// Stand-in for the maker's ScreenshotManager gallery saver (not served by any registry): writes the texture's bytes under persistentDataPath.
using System.IO;
using UnityEngine;

public static class ScreenshotManager {
	public static void SaveImage(Texture2D texture, string fileName) {
		string path = Path.Combine(Application.persistentDataPath, fileName + ".png");
		Directory.CreateDirectory(Path.GetDirectoryName(path));
		File.WriteAllBytes(path, texture.GetRawTextureData());
	}
}
