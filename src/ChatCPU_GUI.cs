/*
 * Chat app window: on each enable it types a random AI line over two seconds and rebuilds three
 * reply buttons, one drawn from each of the energy, shield and RAM lists. After a reply, Response
 * types a random answer, disables the buttons and marks the chat as used. The used flag is cleared
 * only when TimeManager's current day exceeds the last recorded one, so one reply is allowed per
 * day.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class ChatCPU_GUI : GUIBase
{
    [Header("所有的AI文本数据")]
    public List<DialogueData> AIDialogues;
    public Text AIText;
    public List<DialogueData> responseDialogues;
    [Header("所有玩家选择的对话数据")]
    public List<DialogueData> energyDialogues;
    public List<DialogueData> shieldDialogues;
    public List<DialogueData> ramDialogues;
    [Header("三个按钮")]
    public RectTransform buttonTransform;
    public ChatButton chatButton;
    public bool isChat;
    private int lastDate;
    protected override void Awake()
    {
        base.Awake();
        this.isChat = false;
    }
    private void OnEnable() {
        // lastDate starts at 0, so the first enable on any day above 0 resets the flag.
        if(Singleton<TimeManager>.Instance.currentday > lastDate)
        {
            lastDate = Singleton<TimeManager>.Instance.currentday;
            this.isChat=false;
        }
        SetUpAIText();
        SetUpButton();
        if(isChat)
        {
            // Buttons rebuilt above stay disabled after a reply on the same day.
            for(int i=0;i<buttonTransform.childCount;i++)
            {
                buttonTransform.GetChild(i).GetComponent<Button>().interactable = false;
            }
        }
    }
    public void SetUpAIText()
    {
        this.AIText.text=" ";
        int index=Random.Range(0,AIDialogues.Count);
        AIText.DOText(AIDialogues[index].dialogue,2f);
    }
    public void SetUpButton()
    {
        int index;
        foreach(Transform child in buttonTransform)
        {
            // Old buttons are removed before three new ones are added under the same parent.
            Destroy(child.gameObject);
        }
        var energyButton=Instantiate(chatButton, buttonTransform);
        index=Random.Range(0,energyDialogues.Count);
        energyButton.SetUpDialogue(energyDialogues[index]);
        var shieldButton=Instantiate(chatButton,buttonTransform);
        index=Random.Range(0,shieldDialogues.Count);
        shieldButton.SetUpDialogue(shieldDialogues[index]);
        var ramButton=Instantiate(chatButton, buttonTransform);
        index=Random.Range(0,ramDialogues.Count);
        ramButton.SetUpDialogue(ramDialogues[index]);
    }
    public void Response()
    {
        this.AIText.text=" ";
        int index=Random.Range(0,responseDialogues.Count);
        AIText.DOText(responseDialogues[index].dialogue,2f);
        for(int i=0;i<buttonTransform.childCount;i++)
        {
            buttonTransform.GetChild(i).GetComponent<Button>().interactable = false;
        }
        this.isChat=true;
    }



}
