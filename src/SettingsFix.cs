/*
 * Forwarders that let UI controls set the AudioManager's master, music and sound mixer volumes, or
 * quit the application.
 */
using UnityEngine;

public class SettingsFix : MonoBehaviour
{
    public void Setvolume(float volume)
    {
        Singleton<AudioManager>.Instance.SetMasterVolume(volume);
    }
    public void SetMusicVolume(float volume)
    {
        Singleton<AudioManager>.Instance.SetMusicVolume(volume);
    }
    public void SetSoundVolume(float volume)
    {
        Singleton<AudioManager>.Instance.SetSoundVolume(volume);
    }
    public void Quit()
    {
        Application.Quit();
    }
}
