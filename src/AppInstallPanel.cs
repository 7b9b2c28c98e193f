/*
 * Shows one app asset's icon and RAM cost, and installs it onto the desktop when the player can
 * pay, deducting the RAM and locking the button.
 */
using UnityEngine;
using UnityEngine.UI;

public class AppInstallPanel : MonoBehaviour {
    [SerializeField] private AppBase installedapp;
    [SerializeField] private Image _AppIcon;
    [SerializeField] private Button _InstallButton;
    [SerializeField] private Text _StateText;
    [SerializeField] private Text _CostText;

    private void Awake() {
        _AppIcon.sprite = installedapp._Icon;
        _CostText.text = string.Format("消耗{0}RAM", installedapp.cost);
    }

    public void InstallApp() {
        // With too little RAM nothing happens, so the button stays clickable.
        if (Singleton<DesktopManager>.Instance.Ram >= installedapp.cost) {
            Singleton<DesktopManager>.Instance.Ram -= installedapp.cost;
            Singleton<DesktopManager>.Instance.AddApp(installedapp);
            _InstallButton.interactable = false;
            _StateText.text = "已安装";
        }
    }
}
