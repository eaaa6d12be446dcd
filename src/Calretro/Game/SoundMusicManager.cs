/*
 * Plays background music that persists across scenes and fades it down, up, or down-then-destroy
 * on request. The On* methods only record the wanted direction in volumeDir. The iterator states
 * run by States poll that field each Update and move between playing, fading down, silent and
 * fading up. currentVolumeTime is the shared 0-to-1 fade position, and volume is backupVolume
 * scaled by it, so the volume set on the AudioSource serves as the full level.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


namespace Calretro.Game
{
    public class SoundMusicManager : MonoBehaviour
    {
        /// <summary>
        /// Seconds a full fade takes: each frame moves the fade position by deltaTime /
        /// sensitivity, so a value of 2 at 60 frames a second spreads a fade over about 120 frames.
        /// </summary>
        public float sensitivity = 1.0f;
        public static SoundMusicManager instance { get; private set; }
        private AudioSource music;

        float currentVolumeTime = 1.0f;
        float backupVolume;
        enum VolumeDirection
        {
            done,
            up, down, downAndDestroy
        }
        States states;
        VolumeDirection volumeDir = VolumeDirection.done;

        public void OnVolumeDown()
        {
            volumeDir = VolumeDirection.down;
        }
        public void OnVolumeDownAndDestroy()
        {
            volumeDir = VolumeDirection.downAndDestroy;
        }
        public void OnVolumeUp()
        {
            volumeDir = VolumeDirection.up;
        }

        public void Awake()
        {
            if (instance == null)
            {
                instance = this;
                DontDestroyOnLoad(gameObject);
            }
            else if(instance != this)
            {
                // A new instance takes over when the old one is already fading out to be
                // destroyed, so a freshly loaded scene can start its own music while the old track
                // fades; both play for the length of that fade.
                if(instance.volumeDir == VolumeDirection.downAndDestroy)
                {
                    instance = this;
                    DontDestroyOnLoad(gameObject);
                }
                else
                {
                    Destroy(gameObject);
                    return;
                }
            }

            music = GetComponent<AudioSource>();
            currentVolumeTime = 1.0f;
            backupVolume = music.volume;
            // The first state's body runs on the first Update, not here, because iterator methods
            // start lazily.
            states = new States(StIsUPAndPlay);
        }
        public void Update()
        {
            states.Update();
        }
        private void TurnDown()
        {
            // Mathf.Lerp clamps its parameter, so a fade position that steps below zero still
            // gives volume 0.
            music.volume = Mathf.Lerp(0.0f, backupVolume, currentVolumeTime);
            if (currentVolumeTime > 0.0f)
            {
                currentVolumeTime -= Time.deltaTime / sensitivity;
            }
        }

        private IEnumerator<bool> StIsUPAndPlay()
        {
            music.Play();

            music.volume = backupVolume;
            currentVolumeTime = 1.0f;
            volumeDir = VolumeDirection.done;
            yield return true;

            // Only queues StIsUP. States switches to it when this iterator ends on the next
            // Update, so playback starts one frame before polling begins.
            states.SetState(StIsUP);
        }
        private IEnumerator<bool> StIsUP()
        {
            while (true)
            {
                if(volumeDir == VolumeDirection.down)
                {
                    states.SetState(StTurnDown);
                    break;
                }
                else if (volumeDir == VolumeDirection.downAndDestroy)
                {
                    states.SetState(StTurnDownAndDestroy);
                    break;
                }
             
                yield return true;
            }
        }
        private IEnumerator<bool> StIsDown()
        {
            while (true)
            {
                if (volumeDir == VolumeDirection.up)
                {
                    states.SetState(StTurnUp);
                    break;
                }
                yield return true;
            }
        }
        private IEnumerator<bool> StTurnUp()
        {
            currentVolumeTime = 0.0f;
            music.Play();

            while (true)
            {
                if (currentVolumeTime >= 1.0f)
                {
                    states.SetState(StIsUP);
                    break;
                }

                music.volume = Mathf.Lerp(0.0f, backupVolume, currentVolumeTime);
                currentVolumeTime = Mathf.Clamp(currentVolumeTime + Time.deltaTime / sensitivity, 0.0f, 1.0f);
                yield return true;
            }
            // A fade-down asked for during the fade-up is kept for StIsUP.
            if (volumeDir == VolumeDirection.up)
                volumeDir = VolumeDirection.done;
        }
        private IEnumerator<bool> StTurnDown()
        {
            while (true)
            {
                if (currentVolumeTime <= 0.0f)
                {
                    states.SetState(StIsDown);
                    break;
                }

                TurnDown();
                yield return true;
            }

            // A fade-up asked for during the fade-down is kept for StIsDown.
            if (volumeDir == VolumeDirection.down)
                volumeDir = VolumeDirection.done;
            // TurnDown may have stepped the position below zero, so it is snapped back to exactly
            // zero.
            currentVolumeTime = 0.0f;
            music.Pause();
        }
        private IEnumerator<bool> StTurnDownAndDestroy()
        {
            while (true)
            {
                if (currentVolumeTime <= 0.0f)
                {
                    // StIsDown is only queued here; the stop and destroy below run in this same
                    // step, right after the fade reaches zero.
                    states.SetState(StIsDown);
                    break;
                }

                TurnDown();
                yield return true;
            }

            currentVolumeTime = 0.0f;
            music.Stop();
            // volumeDir stays downAndDestroy until the object is gone, which lets a newly awoken
            // instance take over in Awake.
            Destroy(gameObject);

        }

    }

}
