/*
 * Plays background music on one AudioSource and short effects on a second one, and maps volume
 * settings onto exposed AudioMixer parameters. Music starts with startClip in Awake. After that it
 * changes whenever the subscribed event asset is raised or the day or night method is called, and
 * each of these restarts the source with the new clip.
 */
using UnityEngine;
using UnityEngine.Audio;

public class AudioManager : Singleton<AudioManager>
{
    [SerializeField]
    private AudioMixer audiomixer;
    [SerializeField]
    private AudioSource audioSource;
    [SerializeField]
    private AudioSource soundsource;
    public AudioClip startClip;
    public AudioClip nighttimeClip;

    public AudioClip[] soundresources;

    public PlayAudioEventSO bgmEvent; //监听是否事件发生

    private void Awake()
    {
        Instance=this;
        // The serialized audioSource is replaced by the AudioSource on this GameObject, while
        // soundsource keeps its Inspector value.
        audioSource=GetComponent<AudioSource>();
        audioSource.clip=startClip;
        audioSource.Play();
        
    }
    private void OnEnable() {
        bgmEvent.OnEventRaised+=PlayBgm;
    }
    private void OnDisable() {
        bgmEvent.OnEventRaised-=PlayBgm;
    }

    private void PlayBgm(AudioClip bgm)
    {
        audioSource.clip=bgm;
        audioSource.Play();
    }

    public void SetMusicVolume(float vol)
    {
        audiomixer.SetFloat("MusicVolume", vol);
    }
    public void SetMasterVolume(float vol)
    {
        audiomixer.SetFloat("MasterVolume", vol);
    }
    public void SetSoundVolume(float vol)
    {
        audiomixer.SetFloat("SoundVolume", vol);
    }

    public void PlayNighttimeClip(){
        PlayBgm(nighttimeClip);
    }
    public void PlayDayClip(){
        PlayBgm(startClip);
    }

    /// <summary>
    /// x indexes soundresources directly, so a value outside the array throws. A new call cuts off
    /// any effect still playing.
    /// </summary>
    public void PlaySound(int x)
    {
        soundsource.clip = soundresources[x];
        soundsource.Play();
    }
    
}
