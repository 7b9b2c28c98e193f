/*
 * Flashlight app window with one toggle button. Switching on swaps the icon, shows a notification,
 * and turns all of the app's energy into shield on the weakest app, worth 1.5 times that amount.
 * Switching off only changes the icon and notifies.
 */
using UnityEngine;
using UnityEngine.UI;

public class Torch : GUIBase {

    public Sprite torch_On;
    public Sprite torch_Off;

    private Image icon;
    private Button button;
    private bool isOpen;

    protected override void Awake() {
        base.Awake();
        icon = transform.GetChild(1).GetComponent<Image>();
        button = transform.GetChild(1).GetComponent<Button>();
        button.onClick.AddListener(OnClick);
    }


    private void OnClick() {
        isOpen = !isOpen;
        if (isOpen) {
            icon.sprite = torch_On;
            Debug.Log("手电筒打开了");
            Singleton<ObjectManager>.Instance._JumpWindow.Activate(app._Icon, "手电筒", "手电筒已打开。护盾生成中……");
            // With 40 energy the target gains 60 shield, and the torch drops to 0.
            LeastEnergyApp().shielding += app.Energy * 1.5f;
            app.Energy = 0;
        } else {
            icon.sprite = torch_Off;
            Singleton<ObjectManager>.Instance._JumpWindow.Activate(app._Icon, "手电筒", "手电筒已关闭。");
        }
    }
    
    // 寻找能量未满的App中能量最低的一个,如果没有则返回第一个位置的App.
    private AppBase LeastEnergyApp() {
        PositionBase[] positions = Singleton<DesktopManager>.Instance.apps;
        int index = 0;
        for (int i = 1; i < positions.Length; i++) {
            if (positions[i].currentapp.Energy >= 0 && !positions[i].empty) {
                // Any unfilled healthy app replaces a full pick, and among unfilled ones the lower
                // energy wins; slot 0 is the starting pick, so it is returned when no later slot
                // qualifies.
                if (positions[index].currentapp.Energy == positions[index].currentapp.maxenergy && positions[i].currentapp.Energy < positions[i].currentapp.maxenergy) {
                    index = i;
                } else if (positions[i].currentapp.Energy != positions[i].currentapp.maxenergy && positions[i].currentapp.Energy < positions[index].currentapp.Energy) {
                    index = i;
                }
            }
        }
        return positions[index].currentapp;
    }
}
