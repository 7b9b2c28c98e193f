/*
 * Drop-down notification: Activate sets its text, plays a sound and places it at y 870. Update
 * then slides it down at 640 per second for 0.5 seconds, holds it at y 550 for 3 seconds, and
 * slides it back up for 0.5 seconds. It moves itself to last sibling every frame so it draws above
 * other UI.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class JumpWindow : MonoBehaviour {

    private float time;
    private int state;
    public Text content;
    public Text sname;
    public Image icon;

    private void Awake() {
        state = 0;
    }

    private void Update() {
        transform.SetAsLastSibling();
        switch (state) {
            case 1:
                time -= Time.deltaTime;
                if (time <= 0) {
                    state++;
                    time = 3;
                } else {
                    // 870 minus 640 times 0.5 gives 550, the hold height set in the next state.
                    transform.localPosition += new Vector3(0, -640, 0) * Time.deltaTime;
                }
                break;
            case 2:
                time -= Time.deltaTime;
                if (time <= 0) {
                    state++;
                    time = 0.5f;
                } else {
                    transform.localPosition = new Vector3(0, 550, 0);
                }
                break;
            case 3:
                time -= Time.deltaTime;
                if (time <= 0) {
                    state = 0;
                } else {
                    // Subtracting the negative vector moves it up, back toward 870.
                    transform.localPosition -= new Vector3(0, -640, 0) * Time.deltaTime;
                }
                break;
        }
    }

    public void Activate(string n, string str) {
        Singleton<AudioManager>.Instance.PlaySound(0);
        time = 0.5f;
        state = 1;
        sname.text = n;
        content.text = str;
        transform.localPosition = new Vector3(0, 870, 0);
    }

    public void Activate(Sprite ic, string n, string str) {
        Singleton<AudioManager>.Instance.PlaySound(0);
        time = 0.5f;
        state = 1;
        icon.sprite = ic;
        sname.text = n;
        content.text = str;
        transform.localPosition = new Vector3(0, 870, 0);
    }
}
