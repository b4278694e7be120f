/*
 * Plays clips from Resources/sounds through two players made on first use: one shared by all
 * sounds, one for music. A new sound therefore restarts the shared source with the new clip, and
 * new music replaces the current music. Each player is a new GameObject with no parent, holding
 * one AudioSource.
 */
#region

using Game.Core;
using UnityEngine;

#endregion

namespace Game.Manager
{
  public class AudioPlayer : MonoBehaviour
  {
    public AudioSource source;
  }

  public class AudioManager : Singleton<AudioManager>
  {
    private AudioPlayer soundPlayer;
    private AudioPlayer musicPlayer;

    public void PlaySound(string name) {
      soundPlayer = soundPlayer ?? CreateAudioPlayer(null, false);
      PlayAudio(name, false, soundPlayer);
    }

    public void PlayMusic(string name) {
      musicPlayer = musicPlayer ?? CreateAudioPlayer(null, true);
      PlayAudio(name, true, musicPlayer);
    }

    public AudioPlayer CreateAudioPlayer(Transform parent, bool isLoop) {
      GameObject go = new GameObject("AudioPlayer");
      go.transform.SetParent(parent);
      AudioPlayer player = go.AddComponent<AudioPlayer>();
      player.source = go.AddComponent<AudioSource>();
      player.source.loop = isLoop;
      return player;
    }

    public void PlayAudio(string name, bool isLoop, AudioPlayer player) {
      player.source.clip = Resources.Load<AudioClip>("sounds/" + name);
      // Set again here because a caller may pass a player that was created with the other loop
      // setting.
      player.source.loop = isLoop;
      player.source.Play();
    }

    public void StopAudio(AudioPlayer player) {
      player.source.Stop();
    }
  }
}
