/*
 * Toggles the mixer's exposed "Sfx" or "Music" parameter between 0 and -90 and treats -90 or lower
 * as muted. The icon and saved prefs are kept in step with it. OnEnable reads the parameter chosen
 * by isSFX to pick the icon, and MuteSFX and MuteMusic each flip their own parameter.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Audio;

public class MuteAudioButton : MonoBehaviour {

	[SerializeField]
	private bool isSFX;

	[SerializeField]
	private Sprite enableSprite;

	[SerializeField]
	private Sprite disableSprite;

	[SerializeField]
	private Image iconImage;

	public AudioMixer audioMixer;
	private int debugCount;

	void OnEnable() {
		// set the icon image to match current setting
		float isOn;
		if( isSFX )
		{
			audioMixer.GetFloat( "Sfx", out isOn );
			// -90 is the value the mute methods write, so any value at or below it counts as
			// muted.
			bool muteState = ( isOn <= -90f );
			iconImage.sprite = muteState ? disableSprite : enableSprite;
		}
		else
		{
			audioMixer.GetFloat( "Music", out isOn );
			bool muteState = ( isOn <= -90f );
			iconImage.sprite = muteState ? disableSprite : enableSprite;
		}
	}

	public void MuteSFX() {
		float isOn;
		audioMixer.GetFloat( "Sfx", out isOn );
		if( isOn <= -90f )
		{
			// unmute
			audioMixer.SetFloat( "Sfx", 0 );
			iconImage.sprite = enableSprite;
			PlayfabPrefs.SetInt( "SfxMuted", 0 );
		}
		else
		{
			// mute
			audioMixer.SetFloat( "Sfx", -90 );
			iconImage.sprite = disableSprite;
			PlayfabPrefs.SetInt( "SfxMuted", 1 );
		}
	}

	public void MuteMusic() {
		// Counts every music tap. The debug object is shown only on exactly the tenth tap while
		// ShowDebug is on, and it is hidden on every other tap, including the eleventh.
		debugCount++;
		if (debugCount == 10 && Yodo1OnlineManager.ShowDebug) {
			DisableIfFinal.debugInstance.gameObject.SetActive(true);
		} else {
			DisableIfFinal.debugInstance.gameObject.SetActive(false);
		}
		float isOn;
		audioMixer.GetFloat( "Music", out isOn );
		if( isOn <= -90f )
		{
			// unmute
			audioMixer.SetFloat( "Music", 0 );
			iconImage.sprite = enableSprite;
			PlayfabPrefs.SetInt( "MusicMuted", 0 );
			// Music mute is saved in both PlayfabPrefs and local PlayerPrefs, while SFX mute goes
			// only to PlayfabPrefs.
			PlayerPrefs.SetInt( "MusicMuted", 0 );
			
			//global volume
			AudioController.SetGlobalVolume(100.0f);
			// Starts the menu music only when it is not already playing, so an already playing
			// track is not interrupted.
			if(!AudioController.IsPlaying ("Music_Menu")){
				AudioController.Play("Music_Menu");
			}
		}
		else
		{
			// mute
			audioMixer.SetFloat( "Music", -90 );
			iconImage.sprite = disableSprite;
			PlayfabPrefs.SetInt( "MusicMuted", 1 );
			PlayerPrefs.SetInt( "MusicMuted", 1 );
			// Besides the mixer parameter, AudioController's global volume is also set to zero.
			AudioController.SetGlobalVolume(0f);
		}
	}
}
