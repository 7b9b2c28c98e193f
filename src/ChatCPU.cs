/*
 * Chat app data with an energy buff that SetEnergyBuff switches on. While it lasts, about every
 * second it adds 100 energy to each occupied app that is above zero but below max, until 60
 * seconds of buff time pass.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "AppData", menuName = "ChatCPU/ChatCPUData")]
public class ChatCPU : AppBase
{

    public bool isChat=false;
    public bool isEnergyBuff=false;
    private float energyBuffTimer=0;
    private float energyAddTimer=0;
    private void OnEnable() {
        isChat=false;
        isEnergyBuff=false;
    }
    protected override void StationaryEffect()
    {
        // The 60-second check runs before the buff step, so expiry also resets the per-second
        // tick.
        if(energyBuffTimer >= 60)
        {
            isEnergyBuff = false;
            energyBuffTimer = 0;
            energyAddTimer = 0;
        }
        if(isEnergyBuff)
        {
            if(energyAddTimer >=1)
            {
                foreach(PositionBase pos in Singleton<DesktopManager>.Instance.apps) {
                    if((!pos.empty) && (pos.currentapp.Energy < pos.currentapp.maxenergy) && (pos.currentapp.Energy > 0))
                    {
                        if(energyAddTimer >= 1)
                        {
                            // Goes through the Energy setter, so an app at 30 of 100 ends at 100,
                            // not 130.
                            pos.currentapp.Energy += 100;
                        }
                    }
                }
                energyAddTimer = 0;
            }
            energyAddTimer += Time.deltaTime;
            energyBuffTimer += Time.deltaTime;
        }
    }

    public void SetEnergyBuff()
    {
        isEnergyBuff = true;
    }
}
