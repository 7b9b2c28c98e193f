/*
 * Holds an app's editable data asset: its icon, energy, shield, install cost and transfer rate,
 * plus the desktop slot it sits in. Each frame, Update runs the app's own effect first. It then
 * calls the positive transfer hook, or the negative one once energy is below zero; the negative
 * one drains the previous slot's app into this one. UpdateValues clamps energy and pushes it to
 * the slot's button and text.
 */
using UnityEngine;
using UnityEngine.UI;

[CreateAssetMenu(fileName = "AppData", menuName = "App/Default", order = 0)]
public class AppBase : ScriptableObject {
    //App图标
    public Sprite _Icon;
    public GUIBase gui;
    public GUIBase guiprefab;
    //App数值
    [SerializeField] private float energy = 100;
    //App安装Ram消耗
    public int cost = 20;
    public float maxenergy = 100;
    //App传导速度
    public float transrate = 50;

    //位置
    public PositionBase position;

    public float Energy {
        get => energy;
        // Only the upper bound is enforced: assigning 150 with maxenergy 100 stores 100, while
        // negative values pass through unchanged.
        set => energy = value > maxenergy ? maxenergy : value;
    }

    public float shielding;

    /// <summary>
    /// 更新UI显示，检测App是否已失效。
    /// </summary>
    public void UpdateValues() {
        if (energy > maxenergy) {
            energy = maxenergy;
        }

        if (!position.isClock) {
            position.button.interactable = !Singleton<DesktopManager>.Instance.displaymode && energy >= 0;
        }

        // Negative energy is shown as its magnitude in black, so -12.7 shows as 12; the shield
        // appears on a second line only while it is above zero.
        position.energydisplay.text = (energy >= 0 ? $"<color=#FBFF26>{(int)energy}</color>" : $"<color=#000000>{-(int)energy}</color>") + (shielding > 0 ? "\n<color=#1CB5FF>" + ((int)shielding).ToString() + "</color>" : "");
    }

    public virtual void Update() {
        StationaryEffect();
        if(energy >= 0) {
            PositiveTransmission();
        } else {
            NegativeTransmission();
        }
    }

    /// <summary>
    /// App本身效果。
    /// </summary>
    protected virtual void StationaryEffect() {
    }

    /// <summary>
    /// 正向传递，健康的App给失效的App补充能量
    /// </summary>
    public virtual void PositiveTransmission() {
    }

    /// <summary>
    /// 负面传递的简单实现，如果只是要修改数值请不要删除前两行。
    /// </summary>
    public virtual void NegativeTransmission() {
        Energy += transrate * Time.deltaTime;
        position.prev.currentapp.Damage(transrate * Time.deltaTime);
    }

    public virtual void Damage(float amount) {
        // While shield is positive it takes the whole hit and energy is untouched, so shielding
        // itself can drop below zero.
        if (shielding > 0) {
            shielding -= amount;
        } else {
            energy -= amount;
        }
    }
}
