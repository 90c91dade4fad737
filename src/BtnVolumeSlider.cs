/*
 * Binds a slider to the music volume. On show it reads the saved value, defaulting to 0.4. Each
 * change sets the music manager's AudioSource volume immediately and saves it.
 */
using UnityEngine;

public class BtnVolumeSlider : SimpleEventHandler {

	private SwipeLook swipeLook;
	
	void Start () {
	
	}
	
	public override void onEvent(SimpleGUIElement elem) {
		updateVolume(elem.elemFloat);
	}
	
	public override void onShowElement(SimpleGUIElement elem) {
		float fVol = PlayerPrefs.GetFloat(MyGameMgr.OPTION_MUSIC_VOLUME, .4f);
		SimpleSlider s = ((SimpleSlider)elem);
		s.updateSlider(fVol);
	}
	
	public void updateVolume(float fSlider) {
		MusicMgr.instance.GetComponent<AudioSource>().volume = fSlider;
		PlayerPrefs.SetFloat(MyGameMgr.OPTION_MUSIC_VOLUME, fSlider);
	}
}
