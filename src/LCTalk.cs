/*
 * Adds RewardRam RAM each time TimeToReach seconds pass; during the tutorial the timer keeps
 * running unpaid, so payment comes on the first frame after it ends.
 */
using UnityEngine;


[CreateAssetMenu(fileName = "LCTalk",menuName = "App/LCTalk",order = 1)]
public class LCTalk : AppBase
{
    public float TimeToReach = 1f;
    public float curTime;
    public int RewardRam = 1;

    protected override void StationaryEffect() {
        curTime += Time.deltaTime;
        if(curTime >=TimeToReach && (!Singleton<TutorialManager>.Instance.tutorialon)){
            Singleton<DesktopManager>.Instance.Ram += RewardRam;
            curTime = 0;
        }
    }
}
