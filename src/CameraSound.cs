/*
 * Mutes or restores all audio by setting the listener volume to 0 or 1 from the sound preference,
 * at start and on OnChangeEnabled.
 */
using UnityEngine;
using Calretro.Game.Preferences;

public class CameraSound : MonoBehaviour {

    public void OnChangeEnabled() {
        AudioListener.volume = PreferencesManager.instance.soundsEnabled ? 1 : 0;
    }
    
    public void Start() {
        AudioListener.volume = PreferencesManager.instance.soundsEnabled ? 1 : 0;
    }
}
