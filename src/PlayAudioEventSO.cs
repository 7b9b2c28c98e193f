/*
 * Event asset that passes an AudioClip to OnEventRaised subscribers; raising it with no
 * subscribers does nothing.
 */
using UnityEngine;
using UnityEngine.Events;

[CreateAssetMenu(menuName = "Event/PlayAudioEvent")]
public class PlayAudioEventSO:ScriptableObject
{
    public UnityAction<AudioClip> OnEventRaised;

    public void RaiseEvent(AudioClip audio)
    {
        OnEventRaised?.Invoke(audio);
    }
}
