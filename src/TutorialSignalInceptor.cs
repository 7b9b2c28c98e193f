/*
 * Passes its configured step number to TutorialManager.Signal, either when enabled (if onenable is
 * set) or whenever Signal is called.
 */
using UnityEngine;

public class TutorialSignalInceptor : MonoBehaviour
{
    public int sig;
    public bool onenable;

    private void OnEnable() {
        if(onenable)
        {
            Singleton<TutorialManager>.Instance.Signal(sig);
        }
    }
    public void Signal()
    {
        Singleton<TutorialManager>.Instance.Signal(sig);
    }

    
}
