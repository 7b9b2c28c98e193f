/*
 * Turns a click on the Button on the same GameObject into a raise of the audio event asset,
 * passing along the serialized clip.
 */
using UnityEngine;
using UnityEngine.UI;

public class AudioDefination : MonoBehaviour
{
    public PlayAudioEventSO audioEventSO;
    public AudioClip bgmClip;
    private Button btn;

    private void Awake()
    {
        btn=this.GetComponent<Button>();
        btn.onClick.AddListener(PlayMusic);
    }
    public void PlayMusic()
    {
        audioEventSO.RaiseEvent(bgmClip);
    }
}
