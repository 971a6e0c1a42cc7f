/*
 * Keeps AudioController's Bgm and Effect category volumes in step with the saved Prefs values and
 * the two settings sliders.
 */
using UnityEngine;

public class SoundOption : MonoSingleton<SoundOption>
{
	public UISlider mBgmSlider;
	public UISlider mEffectSlider;

	private float mBgmVolume = 1f;
	private float mEffectVolume = 1f;

	void Start ()
	{
		float bVolume = Prefs.getPrefsFloat (Prefs.BGM_VOLUME_KEY);
		float eVolume = Prefs.getPrefsFloat (Prefs.EFFECT_VOLUME_KEY);
		mBgmSlider.value = bVolume;
		mEffectSlider.value = eVolume;
	}

	/// <summary>
	/// Static so Main.Start can apply the saved volumes before any settings screen exists.
	/// </summary>
	public static void setVolume ()
	{
		float bVolume = Prefs.getPrefsFloat (Prefs.BGM_VOLUME_KEY);
		float eVolume = Prefs.getPrefsFloat (Prefs.EFFECT_VOLUME_KEY);

		AudioController.SetCategoryVolume ("Bgm", bVolume);
		bindEffectVolume (eVolume);
	}

	public void saveVolumeData ()
	{
		// Saves the values last passed to bgmVolume and effectVolume; each stays at 1 until its
		// method is called.
		Prefs.setPrefsFloat (Prefs.BGM_VOLUME_KEY, mBgmVolume);
		Prefs.setPrefsFloat (Prefs.EFFECT_VOLUME_KEY, mEffectVolume);
	}

	public void bgmVolume (float value)
	{
		mBgmVolume = value;
		AudioController.SetCategoryVolume ("Bgm", value);
	}

	public void effectVolume (float value)
	{
		mEffectVolume = value;
		bindEffectVolume (value);
	}

	static void bindEffectVolume (float value)
	{
		AudioController.SetCategoryVolume ("Effect", value);
	}
}
