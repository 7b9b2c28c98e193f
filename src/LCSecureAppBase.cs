/*
 * Defense app that takes extra damage at extraLossRate but banks twice that extra into a pool.
 * While it is healthy, it splits the pool equally among the previous and next slots' apps that
 * have shield or non-negative energy.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "LCSecure", menuName = "App/Defense/LCSecure")]
public class LCSecureAppBase : AppBase {

    public float accumulateEnergy;
    public float extraLossRate = 0.2f;
    public List<AppBase> apps = new List<AppBase>();

    public override void PositiveTransmission() {
        base.PositiveTransmission();
        if (accumulateEnergy > 0f) {
            if (position.prev.currentapp.shielding > 0 ||position.prev.currentapp.Energy >= 0) {
                apps.Add(position.prev.currentapp);
            }
            
            for (int i = 0; i < position.next.Length; i++) {
                if (position.next[i].currentapp.shielding > 0 || position.next[i].currentapp.Energy >= 0) {
                    apps.Add(position.next[i].currentapp);
                }
            }
            if (apps.Count > 0) {
                foreach (AppBase app in apps) {
                    app.Energy += accumulateEnergy / apps.Count;
                }
            }
            accumulateEnergy = 0f;
            // Clearing keeps this split's recipients from carrying into the next one.
            apps.Clear();
        }
    }

    //受到伤害时按extraLossRate额外损失,并把部分伤害累积到传导缓存池.
    public override void Damage(float amount) {
     if (shielding > 0) {
            shielding -= amount * (1f + extraLossRate);
        } else {
            Energy -= amount*(1f + extraLossRate);
        }
        // With rate 0.2, a hit of 10 costs 12 and banks 4.
        accumulateEnergy += 2f * extraLossRate * amount;
    }
}
