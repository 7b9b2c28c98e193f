/*
 * Animates an app window in and out. Reappear places it at the app's desktop slot with zero scale,
 * then for 0.25 seconds grows it at 4 per second while moving it toward the UI center. Disappear
 * runs the reverse and deactivates the window. When idle at full scale, the Cancel axis closes it.
 */
using UnityEngine;

public class GUIBase : MonoBehaviour {
    public AppBase app;
    public Transform center;// - UI展示中心
    public Transform abscenter;// - 当前UI展示中心
    private Vector3 offset; //- 当前UI和新UI中心的差
    private int state;
    private float counter;

    protected virtual void Awake() {

    }

    protected virtual void Update() {
        if (state == 1) {
            counter -= Time.deltaTime;
            // Growing 4 per second for 0.25 seconds takes scale from 0 to 1 and covers the whole
            // offset; the end step snaps to exact values to absorb frame-time drift.
            transform.localScale += 4 * Time.deltaTime * Vector3.one;
            transform.position += offset * Time.deltaTime * 4;
            if (counter <= 0) {
                state = 0;
                transform.localScale = Vector3.one;
                transform.position = abscenter.position;
            }
        } else if (state == -1) {
            counter -= Time.deltaTime;
            transform.localScale -= 4 * Time.deltaTime * Vector3.one;
            transform.position -= offset * Time.deltaTime * 4;
            if (counter <= 0) {
                state = 0;
                transform.localScale = Vector3.zero;
                transform.position = center.position;
                gameObject.SetActive(false);
            }
        } else if (Input.GetAxis("Cancel") > 0 && transform.localScale == Vector3.one) {
            Disappear();
        }
    }

    public void Reappear() {
        
        abscenter = Singleton<ObjectManager>.Instance.UIcenter;
        center = app.position.transform;
        offset = abscenter.position - center.position;
        gameObject.SetActive(true);
        transform.localScale = Vector3.zero;
        transform.position = center.position;
        state = 1;
        counter = 0.25f;
    }

    public void Disappear() {
        state = -1;
        counter = 0.25f;
    }
}
