/*
 * One reply choice in the chat app window: it shows a dialogue line and, on click, tells the
 * window to respond. It then grants that line's bonus: raising an energy event, adding 30 RAM, or
 * giving 100 shield to each occupied slot whose app has positive energy.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using DG.Tweening;
public class ChatButton : MonoBehaviour
{
    public Text dialogueText;
    private Bonus bonusType;
    public UnityEvent energyEvent;
    private GameObject panel;

    private void Awake()
    {
        this.GetComponent<Button>().onClick.AddListener(ChatBonus);
        // Assumes the button sits two levels below the object carrying ChatCPU_GUI, which
        // ChatBonus looks up.
        panel = this.transform.parent.parent.gameObject;
    }
    public void SetUpDialogue(DialogueData dia)
    {
        this.dialogueText.text = dia.dialogue;
        this.bonusType = dia.bonusType;
    }
    public void ChatBonus()
    {
        panel.GetComponent<ChatCPU_GUI>().Response();
        switch(this.bonusType)
        {
            case Bonus.EnergyRecover:
                energyEvent?.Invoke();
                break;
            case Bonus.RamRecover:
                Debug.Log(Singleton<DesktopManager>.Instance);
                Singleton<DesktopManager>.Instance.Ram += 30;
                Debug.Log("内存增加了，可以装更多APP叻！");
                break;
            case Bonus.ShieldRecover:
                foreach(PositionBase pos in Singleton<DesktopManager>.Instance.apps) {
                    if((!pos.empty) && (pos.currentapp.Energy > 0)){
                        Debug.Log("攻击木大木大！我有护盾哒!");
                        pos.currentapp.shielding += 100;
                    }
                }
                break;
        }
    }
}
