/*
 * Runs the chat window. On every enable it types a random AI line with DOTween and rebuilds three
 * reply buttons, drawing one line at random from each of the energy, shield and ram lists. Picking
 * a reply types a random response, locks the buttons and marks the chat as used. The lock lasts
 * until TimeManager.currentday is higher than the day stored at the last unlock.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class NewBean_GUI : GUIBase
{
    [Header("所有的AI文本数据")]
    public List<DialogueData> AIDialogues;//所有对话文本数据
    public Text AIText;//AI说的话

    //玩家选择回答后用的文本，总和应该为5句
    public List<DialogueData> responseDialogues;



    [Header("所有玩家选择的对话数据")]
    public List<DialogueData> energyDialogues;//回复应用恢复AI模拟能量值的时候用的对话

    public List<DialogueData> shieldDialogues; //回复护盾的时候用的应用

    public List<DialogueData> ramDialogues;//回复内存

    [Header("三个按钮")]

    public RectTransform buttonTransform; //三个按钮的位置

    public NewBeanButton chatButton; //对话按钮的预制体

    public bool isChat; //玩家今天聊过天了吗?没聊的话可以聊，聊过了则不能聊了;
    private int lastDate; // 上次玩家聊天的日期，如果天数不同了就可以聊了

    protected override void Awake()
    {
        base.Awake();
        isChat=false;
        lastDate=0;
    }
    private void OnEnable() {
        // lastDate starts at 0, so a chat used on day 0 stays locked on every reopen that day. The
        // first enable after currentday rises unlocks it.
        if( Singleton<TimeManager>.Instance.currentday > lastDate ){
            lastDate=Singleton<TimeManager>.Instance.currentday;
            isChat = false;
        }
        SetUpAIText();
        SetUpButton();
        // SetUpButton has just created fresh interactable buttons, so a used chat has to lock them
        // again.
        if(isChat){
            for(int i=0;i<buttonTransform.childCount;i++){
                buttonTransform.GetChild(i).GetComponent<Button>().interactable=false;
            }

        }

        
    }

    
    public void SetUpAIText(){//AI上线时设置文本
        AIText.text=" ";
        int index = Random.Range(0,AIDialogues.Count);
        AIText.DOText(AIDialogues[index].dialogue,2);
    }
    public void SetUpButton(){//设置选择时立即生成对应的选项按钮

    
       // Destroy takes effect only at the end of the frame, so the old buttons are still counted
       // as children by any loop that runs later in this frame.
       foreach(Transform child in buttonTransform){
                    Destroy(child.gameObject);
                   }
        
        
           NewBeanButton energyButton = Instantiate(chatButton,buttonTransform);   
           int index = Random.Range(0,energyDialogues.Count);
           energyButton.SetUpDialogue(energyDialogues[index]);
       
        
        
           NewBeanButton shieldButton = Instantiate(chatButton,buttonTransform);   
           index = Random.Range(0,shieldDialogues.Count);
           shieldButton.SetUpDialogue(shieldDialogues[index]);
        
        
           NewBeanButton ramButton = Instantiate(chatButton,buttonTransform);   
           index = Random.Range(0,ramDialogues.Count);
           ramButton.SetUpDialogue(ramDialogues[index]);
    }

    public void Response(){
        AIText.text=" ";
        int index = Random.Range(0,responseDialogues.Count);
        AIText.DOText(responseDialogues[index].dialogue,2);
        for(int i=0;i<buttonTransform.childCount;i++){
                buttonTransform.GetChild(i).GetComponent<Button>().interactable=false;
        }
        isChat=true;
        

    }

   
}
