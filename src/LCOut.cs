/*
 * Food-order app window. Each of three order buttons checks RAM against its price of 10, 30 or 60,
 * and too little fades in a failure tip. Otherwise an order pops a notification and shows the
 * ordering panel; if no order is pending, it pays and waits five seconds before applying its buff.
 * Two buffs add energy to the apps whose slots lie near this app's slot, the third to every slot
 * in the scene. Afterwards the panel shows completion and the window closes, while orderDone keeps
 * a running order from being paid twice.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class LCOut : GUIBase {
    public Transform buyInterface;
    public Transform FailureTip;
    public CanvasGroup CanvasGroup;
    public Slider slider;
    public Text text;
    public PositionBase[] apps;

    [SerializeField]
    private Sprite Notification;

    /// <summary>
    /// Sets both the buff delay and the progress bar's duration: 0.2 per second fills the slider in
    /// these five seconds.
    /// </summary>
    private float orderTimeCounter = 5f;//订单完成时间
    public float tipTimeCounterSet = 0.2f;//Tip消失时间

    private float lastOrderTime;
    public float tipTimeCounter;
    private bool orderDone;

    private void Start() {
        CanvasGroup.blocksRaycasts = false;//Intertactable=false
        orderDone = true;
        slider.value = 0;
    }

    private void OnEnable() {
        orderDone = true;
        tipTimeCounter = tipTimeCounterSet;
        slider.value = 0;
    }

    private void OnDisable() {
        // Disabling mid-order stops the pending buff and tip coroutines and hides the tip and
        // panel.
        CanvasGroup.alpha = 0;
        buyInterface.gameObject.SetActive(false);
        StopAllCoroutines();
    }

    protected override void Update() {
        base.Update();
        checkOrderDone();
    }

    public void Shit() {
        if (Singleton<DesktopManager>.Instance.Ram < 10) {
            // Started by name, so that stopping by name restarts the fade instead of overlapping it.
            StopCoroutine("OrderFailure");
            StartCoroutine("OrderFailure");
            return;
        }
        // takeOrder runs even while an order is pending, resetting the panel and the timer read by
        // checkOrderDone, but no second payment occurs.
        takeOrder();
        if (orderDone) {
            orderDone = false;
            Singleton<DesktopManager>.Instance.Ram -= 10;
            StartCoroutine(addBuff(shitBuff));
        }
    }

    public void Goose() {
        if (Singleton<DesktopManager>.Instance.Ram < 30) {
            StopCoroutine("OrderFailure");
            StartCoroutine("OrderFailure");
            return;
        }
        takeOrder();
        if (orderDone) {
            orderDone = false;
            Singleton<DesktopManager>.Instance.Ram -= 30;
            StartCoroutine(addBuff(gooseBuff));
        }
    }

    public void Curry() {
        if (Singleton<DesktopManager>.Instance.Ram < 60) {
            StopCoroutine("OrderFailure");
            StartCoroutine("OrderFailure");
            return;
        }
        takeOrder();
        if (orderDone) {
            orderDone = false;
            Singleton<DesktopManager>.Instance.Ram -= 60;
            StartCoroutine(addBuff(curryBuff));
        }
    }

    private IEnumerator OrderFailure() {
        tipTimeCounter = tipTimeCounterSet;
        CanvasGroup.alpha = 1f;
        yield return new WaitForSeconds(0.5f);
        
        // Alpha falls by 1/tipTimeCounterSet per second, so with 0.2 the tip fades from 1 to 0 in
        // 0.2 seconds after a half-second hold.
        while(tipTimeCounter > 0) {
            tipTimeCounter -= Time.deltaTime;
            CanvasGroup.alpha -= 1f/tipTimeCounterSet * Time.deltaTime;
            yield return null;
        }
        tipTimeCounter = tipTimeCounterSet;
        CanvasGroup.alpha = 0;
    }

    private IEnumerator addBuff(Action buffType) {
        float curTimeCounter = 0;
        while (curTimeCounter < orderTimeCounter) {
            curTimeCounter += Time.deltaTime;
            yield return null;
        }
        // The buff is applied only after the full wait, then the window begins closing.
        buffType();
        StartCoroutine(backAfterOrder());
    }

    private void shitBuff() {
        searchNeighborApp();
        foreach (PositionBase apptobuff in apps) {
            apptobuff.currentapp.Energy += 200;
        }
    }

    private void gooseBuff() {
        searchNeighborApp();
        foreach (PositionBase apptobuff in apps) {
            // Adds 60% of each app's own max, so an app with max 100 gains 60, capped by the
            // setter.
            apptobuff.currentapp.Energy += apptobuff.currentapp.maxenergy * 0.6f;
        }
    }

    private void curryBuff() {
        foreach (PositionBase everyapp in FindObjectsOfType<PositionBase>()) {
            everyapp.currentapp.Energy += everyapp.currentapp.maxenergy * 0.5f;
        }
    }

    private void searchNeighborApp() {
        var searchApps = from pos in FindObjectsOfType<PositionBase>()
                         where checkNeighborDistance(pos.transform.localPosition)
                         select pos;
        apps = searchApps.ToArray();
        foreach (var item in apps) {
            Debug.Log("Searched Apps" + item.transform.name);
        }
    }

    /// <summary>
    /// A neighbour lies within 180 horizontally and 151 vertically of this app's slot in local
    /// coordinates, a window that includes the slot itself.
    /// </summary>
    private bool checkNeighborDistance(Vector2 pos) {
        return (Mathf.Abs(pos.x - app.position.transform.localPosition.x) < 180f) && (Mathf.Abs(pos.y - app.position.transform.localPosition.y) < 151f);
    }

    private void takeOrder() {
        Singleton<ObjectManager>.Instance._JumpWindow.Activate(Notification, "LC外卖", "请耐心等待下单完毕并生效，下单完毕后APP会自动关闭。");
        text.text = "下单中....";
        buyInterface.gameObject.SetActive(true);
        lastOrderTime = Time.time;
    }

    private void checkOrderDone() {
        if (!orderDone) {
            slider.value += 0.2f * Time.deltaTime;
        }
        // Completion is judged by time since the last takeOrder, not by the coroutine, so the flag
        // frees up 5 seconds after the latest click.
        if (buyInterface.gameObject.activeSelf && Time.time - lastOrderTime > orderTimeCounter) {
            orderDone = true;
            slider.value = 0;
        }
    }

    private IEnumerator backAfterOrder() {
        text.text = "下单完成!";
        yield return new WaitForSeconds(1f);
        buyInterface.gameObject.SetActive(false);
        // Disappear is started only if the window is still active.
        if (gameObject.activeSelf) {
            Disappear();
        }
    }
}
