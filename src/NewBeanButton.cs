/*
 * One reply button in the chat window. SetUpDialogue fills in its text and stores the bonus kind.
 * A click first makes the NewBean_GUI on its grandparent respond, then invokes the UnityEvent that
 * matches the stored bonus.
 */
using UnityEngine;
using UnityEngine.UI;

public class NewBeanButton : MonoBehaviour
{
    public Text dialogueText;//这是文本
    private Bonus bonusType;
    private GameObject panel;

    //bonus方法
    public UnityEngine.Events.UnityEvent energyEvent;
    public UnityEngine.Events.UnityEvent shieldEvent;
    public UnityEngine.Events.UnityEvent ramEvent;

    private void Awake() {
        GetComponent<Button>().onClick.AddListener(ChatBonus);
        // The NewBean_GUI must sit on this button's grandparent, because ChatBonus looks it up
        // there on every click.
        panel=this.transform.parent.parent.gameObject;
    }
    public void SetUpDialogue(DialogueData dia){
        
        dialogueText.text = dia.dialogue;
        bonusType=dia.bonusType;
    }
    public void ChatBonus(){ //按下后会使用的方法
        
        panel.GetComponent<NewBean_GUI>().Response();
        
        // Until SetUpDialogue runs, bonusType holds the enum's zero value, and a value with no
        // case here invokes nothing.
        switch(bonusType){
            case Bonus.EnergyRecover:{
                Debug.Log("来点牛逼的能量回复");
                if(energyEvent!=null){
                    energyEvent.Invoke();
                }
            break;
            }

            case Bonus.RamRecover:{
                Debug.Log("来点牛逼的内存恢复");
                if(ramEvent!=null){
                    ramEvent.Invoke();
                }
            break;
            }

            case Bonus.ShieldRecover:{
                Debug.Log("来点牛逼的护盾回复");
                if(shieldEvent!=null){
                    shieldEvent.Invoke();

                }
            break;
            }
        }
        
    }
}
