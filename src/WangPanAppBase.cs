/*
 * Defense app whose transfer rate is cut to 60% when Awake runs, so 50 becomes 30.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "WangPan", menuName = "App/Defense/WangPan")]
public class WangPanAppBase : AppBase {
    void Awake() {
        transrate *= 0.6f;
    }

}
