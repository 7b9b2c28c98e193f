/*
 * Advances in-game time while unfrozen, shows it as clock text and a period label, and drives the
 * daily cycle. At dawn it plays the day music, hides the shade and may count a new day. Past 90,
 * an empty slot's energy is set strongly negative every 15 to 20 seconds. When time wraps to 0,
 * the last four slots are drained. Both attacks grow stronger as currentday rises.
 */
using UnityEngine;
using UnityEngine.UI;

public class TimeManager : Singleton<TimeManager>
{
    [SerializeField]
    private Text _Time;
    [SerializeField]
    private Text _TimeSmall;
    [SerializeField]
    private Text _Period;
    [SerializeField]
    private PositionBase _Clock;
    [SerializeField]
    private GameObject _LosePanel;

    public float time;
    public float maxtime;
    private float cooldown;
    public bool frozen;
    private float doomcd;
    public int currentday;
    public int lastrecord;

    private void Awake()
    {
        Instance = this;
        // 360 game seconds make a day, 15 per hour, so 90 is 06:00. The game starts frozen at dawn;
        // the end of the tutorial unfreezes it.
        time = 90;
        // cooldown also acts as the night flag: a value above 20 means this night's attack has
        // already fired.
        cooldown = 15;
        maxtime = 360;
        frozen = true;
        doomcd=0;
        currentday=0;
        lastrecord=0;
    }

    private void Update()
    {
        // The lose panel appears 5 seconds after the clock's energy reaches zero and the game is
        // then paused. While doomcd counts down, and once the panel shows, the check is skipped, so
        // the warning shows once.
        if(doomcd>0){
            doomcd-=Time.deltaTime;
            if(doomcd<=0){
                _LosePanel.SetActive(true);
                Time.timeScale=0;
            }
        }
        else if(_Clock.currentapp.Energy <= 0 && !_LosePanel.activeSelf){
                doomcd=5;
            Singleton<TutorialManager>.Instance.Activate("哦不！时钟的能量归零了！防御失败了！");

        }

        if(frozen)
        {
            return;
        }
        time += Time.deltaTime;
        if(time >= maxtime)
        {
            time = 0;
        }
        _Time.text = "<color=white>" + RealLifeTime() + "</color>";
        _TimeSmall.text = _Time.text;
        _Period.text = RealLifePeriod();
        SpawnDarkEnergy();
    }

    private string RealLifeTime() // in a day
    {
        // An hour is 15 seconds and a quarter hour is 3.75. For time 100.5: 6 hours, 10.5 seconds
        // left, quarter 2, so the text reads 06:30.
        int hrs = (int)(time / 15f);
        int min = (int)((time - 15 * hrs) / 3.75f);
        return (hrs < 10 ? "0" : "") + hrs.ToString() + ":" + (min == 0 ? "00" : string.Format("{0}", min * 15));
    }
    private string RealLifePeriod()
    {
        if(time <= 90)
        {
            return "午夜";
        }
        if(time <= 180)
        {
            return "早晨";
        }
        if(time <= 270)
        {
            return "正午";
        }
        return "傍晚";
    }
    private void SpawnDarkEnergy()
    {
        //显示教学语句



        if(time >= 330 && time - Time.deltaTime < 330){
            Singleton<TutorialManager>.Instance.Activate("午夜就快要到了，做好准备！");
        }

        // Dawn comes once, in the frame that passes 89.9, however long that frame is.
        if(time >= 89.9f && time - Time.deltaTime < 89.9f)
        {

            Singleton<TutorialManager>.Instance.Activate("你活过了这个午夜。恭喜！但下一天的进攻会更加猛烈，继续存活下去吧！");
            Singleton<ShadeControl>.Instance.Conceal();

            Singleton<AudioManager>.Instance.PlayDayClip();

            // The day counts only if lastrecord equals currentday, and the day branch sets
            // lastrecord every frame. Two dawn triggers with no day frame between them therefore
            // add only one day.
            if(lastrecord==currentday){
                currentday+=1;
            }
            
        }
        if(time>90){
            lastrecord=currentday;
            cooldown -= Time.deltaTime;
            if(cooldown <= 0){
                cooldown = Random.Range(15f,20f);

                // Makes up to 12 random picks looking for an empty slot. The first empty slot
                // found gets energy between -150-100d and -100-100d (on day 2, from -350 to -300),
                // and the method returns. If all 12 picks land on occupied slots, there is no
                // attack this cycle.
                for(var i = 0;i < 12;i++)
                {
                    int r = Random.Range(0, Singleton<DesktopManager>.Instance.apps.Length);
                    if(Singleton<DesktopManager>.Instance.apps[r].empty)
                    {
                        Singleton<DesktopManager>.Instance.apps[r].currentapp.Energy = Random.Range(-150f,-100f)-100*currentday;

                        return;
                    }
                }
            }
        }
        else if(time <= 90 && cooldown <= 20)
        {
            // Setting cooldown to 21 makes this branch run once per night and delays the first day
            // attack until 21 seconds after time passes 90.
            cooldown = 21;

            Singleton<AudioManager>.Instance.PlayNighttimeClip();
            Singleton<ShadeControl>.Instance.Reveal();
            for(int i = 0; i < 4; i++)
            {
                // Hits the last four slots in array order, for example -1800 on day 2; the array
                // needs at least four entries.
                Singleton<DesktopManager>.Instance.apps[Singleton<DesktopManager>.Instance.apps.Length - i - 1].currentapp.Energy = -1000-400*currentday;
            }
        }
    }
    public void Unfreeze()
    {
        // Toggles rather than sets, so every call flips the frozen state.
        frozen = !frozen;
    }
}
