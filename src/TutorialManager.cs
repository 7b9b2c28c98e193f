/*
 * Steps the player through the tutorial, using progress as the current step. Steps 0, 2, 4, 7 and
 * 9 show their lines through the popup, one every 5 seconds, and move on by themselves. Steps 1,
 * 3, 5, 6 and 8 wait for Signal with their own number; step 6 also shows its lines while waiting.
 * Each accepted signal resets the line pointer and the delay. The final list ends the tutorial and
 * unfreezes TimeManager.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TutorialManager : Singleton<TutorialManager>
{
    public JumpWindow jumpWindow;
    public bool tutorialon;
    public int progress;
    public int ptr;
    private float cd;

    public List<string> intro;
    public List<string> energyexplain;
    public List<string> appinstall;
    public List<string> appexplain;
    public List<string> energydetail;
    public string openappnote;

    
    public Sprite Talker;

    #region 处理每次前进的信号
    private void Awake()
    {
        Instance = this;
        tutorialon = true;
        progress = 0;
        cd = 1;
        ptr = 0;
    }


    private void Update()
    {
        if(!tutorialon)
        {
            return;
        }
        switch(progress)
        {
            #region 演说自机故障
            case 0:
            {
                cd -= Time.deltaTime;
                if(cd <= 0)
                {
                    // After the first line, each further line waits 5 seconds. When ptr reaches
                    // the list's end, the step moves on, and ptr stays there until the next Signal
                    // resets it.
                    cd = 5;
                    Activate(intro[ptr]);
                    ptr++;
                    if(ptr>= intro.Count)
                    {
                        progress++;
                    }
                }
                break;
            }
            #endregion
            #region 阐明超载与解除方式
            case 2:
            {
                cd -= Time.deltaTime;
                if(cd <= 0)
                {
                    cd = 5;
                    Activate(energyexplain[ptr]);
                    ptr++;
                    if(ptr>= energyexplain.Count)
                    {
                        progress++;
                    }
                }
                break;
            }
            #endregion
            #region 提供应用分担
            case 4:
            {
                cd -= Time.deltaTime;
                if(cd <= 0)
                {
                    // The single note appears once, after the one-second delay left by Signal.
                    Activate(openappnote);
                    progress++;
                }
                break;
            }
            case 6:
            {
                cd -= Time.deltaTime;
                // Step 6 never advances itself: it stops after its last line and waits for
                // Signal(6).
                if(cd <= 0 && ptr < appinstall.Count)
                {
                    cd = 5;
                    Activate(appinstall[ptr]);
                    ptr++;
                }
                break;
            }
            #endregion
            #region 六种应用简述
            case 7:
            {
                cd -= Time.deltaTime;
                if(cd <= 0)
                {
                    cd = 5;
                    Activate(appexplain[ptr]);
                    ptr++;
                    if(ptr>= appexplain.Count)
                    {
                        progress++;
                    }
                }
                break;
            }
            #endregion
            #region 能量池详解
            case 9:
            {
                cd -= Time.deltaTime;
                if(cd <= 0)
                {
                    cd = 5;
                    Activate(energydetail[ptr]);
                    ptr++;
                    if(ptr >= energydetail.Count)
                    {
                        // Unfreeze flips the frozen flag, which TimeManager's Awake set to true,
                        // so this call starts the clock.
                        tutorialon = false;
                        Singleton<TimeManager>.Instance.Unfreeze();
                    }
                }
                break;
            }
            #endregion
            
        }
    }
    

    #endregion


    public void Activate(string str)//可以传入跳跃窗口所展示的文本。
    {
        jumpWindow.Activate(Talker, "教学用AI", str);
    }
    public void Signal(int sig)//接收用户的任何操作。
    {
        
        // Signals for any other step are ignored, so an early or repeated signal changes nothing.
        if(sig != progress)
        {
            return;
        }
        progress++;
        
        // The apps array needs at least six entries for this step.
        if(progress == 9)
        {
            Singleton<DesktopManager>.Instance.apps[5].currentapp.Energy = -100;//完成应用安装，则人为陷入危机，然后发布警告，提示为超载，让玩家必须再次安装个护盾才行
            Singleton<DesktopManager>.Instance.apps[1].currentapp.shielding = 100f;
        }
        
        // The next timed step then starts its list from the first line after one second.
        cd = 1;
        ptr = 0;
    }
}
