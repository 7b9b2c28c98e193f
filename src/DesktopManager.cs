/*
 * Owns the desktop's array of app slots and the ram value that pays for moving apps. SwitchMode
 * toggles the slots between a normal view with working buttons and a data view. The data view
 * disables the buttons, shows energy labels and extra display objects, and marks empty slots with
 * a placeholder sprite. AddApp places a new app in the first empty slot and gives it a hidden GUI
 * instance under the scene's Canvas.
 */
using UnityEngine;
using UnityEngine.UI;

public class DesktopManager : Singleton<DesktopManager>
{
    public Text _RamAmount;
    public Image _RamFill;
    public GameObject[] displaycontents;
    public bool displaymode; //开启后改变app图片并使其不可操控
    public PositionBase[] apps;


    private float ram;//决定玩家能否移动app，移动app要消耗ram，ram为0无法操作
    /// <summary>
    /// The setter clamps only the top end: 130 is stored as 100, while negative values are stored
    /// as given.
    /// </summary>
    public float Ram
    {
        get
        {
            return ram;
        }
        set
        {
            ram = value <= 100 ? value : 100;
        }
    }

    private void Awake()
    {
        Instance = this; //单例模式的内化
        // 20 ram at start covers four swaps at 5 ram each.
        ram = 20;
        displaymode = false;
    }
    private void Update()
    {
        _RamAmount.text = string.Format("<color=white>{0}%</color>", Ram);
        // The fill moves in steps of 0.2: ram 47 gives (int)2.35 = 2, so 0.4, and only 100 fills
        // the bar completely.
        _RamFill.fillAmount = (int)(Ram * 5 / 100) * 0.2f;
    }
    public void SwitchMode()
    {
        Singleton<AudioManager>.Instance.PlaySound(1);
        // Signal advances only when its number equals the current tutorial step, so at most one of
        // these three calls has any effect.
        Singleton<TutorialManager>.Instance.Signal(1);
        Singleton<TutorialManager>.Instance.Signal(3);
        Singleton<TutorialManager>.Instance.Signal(8);
        displaymode = !displaymode;
        #region 数据界面
        if (displaymode)
        {
            for(int i = 0; i < apps.Length; i++)
            {
                apps[i].button.interactable = false;
                if(apps[i].empty)
                {
                    apps[i].button.image.sprite = Singleton<ObjectManager>.Instance._Placeholder;
                }
                apps[i].energydisplay.gameObject.SetActive(true);
            }
            foreach(GameObject go in displaycontents)
            {

                go.SetActive(true);
            }

        }
        #endregion

        #region 正常界面
        else
        {
            for(int i = 0; i < apps.Length; i++)
            {
                apps[i].button.interactable = true;
                if(apps[i].empty)
                {
                    apps[i].button.image.sprite = Singleton<ObjectManager>.Instance._Transparent;
                }
                apps[i].energydisplay.gameObject.SetActive(false);
            }
            foreach(GameObject go in displaycontents)
            {
                go.SetActive(false);
            }
        }
        #endregion
    }


    public void AddApp(AppBase app)//将app添加到桌面
    {
        Singleton<AudioManager>.Instance.PlaySound(2);
        #region firstEmpty
        // When every slot is occupied, the loop ends without placing the app, even though the
        // sound has already played.
        for(int i = 0; i < apps.Length; i++)
        {
            if(apps[i].empty)
            {
                apps[i].empty = false;   //此位置已经被占，且绘制出正确的图
                apps[i].currentapp = app;
                apps[i].currentapp.position = apps[i];
                apps[i].currentapp.gui = Instantiate(apps[i].currentapp.guiprefab);
                // worldPositionStays false keeps the prefab's own layout values under whichever
                // Canvas FindObjectOfType returns.
                apps[i].currentapp.gui.transform.SetParent(FindObjectOfType<Canvas>().transform, false);
                apps[i].currentapp.gui.app = apps[i].currentapp;
                apps[i].currentapp.gui.gameObject.SetActive(false);
                //重要改动:在app始生命周期f直接实例化GUIprefab

                apps[i].button.image.sprite = apps[i].currentapp._Icon;

                return;
            }
        }

        #endregion
    }
}
