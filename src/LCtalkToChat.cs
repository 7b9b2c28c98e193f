/*
 * Opens the chat panel for one contact. A click slides the panel to local x 0 over half a second,
 * sets its scrollbar to 1, and hands the panel this contact's dialogue list. It then puts the
 * contact's icon on every bubble already in the panel's ChatControl.bubbleList.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using DG.Tweening;
public class LCtalkToChat : MonoBehaviour{
    
    public string chatName;
    public Sprite headIcon;
    public List<string> dialogList;
    public Transform chatPanel;
    [SerializeField]private Button btn;
    public Scrollbar scrollbar;
    // Start is called before the first frame update
    void Start()
    {
        
        // Read at Start from the first child's Image, this overrides any sprite assigned in the
        // Inspector.
        headIcon = transform.GetChild(0).GetComponent<Image>().sprite;
        btn.onClick.AddListener(turnChat);
        btn.onClick.AddListener(setDialog);
        btn.onClick.AddListener(setHeadIcon);

    }

    void turnChat(){
        chatPanel.DOLocalMoveX(0,0.5f);
        scrollbar.value = 1;
    }

    void setDialog(){
        chatPanel.GetComponent<ChatControl>().dialogList = dialogList;
    }

    void setHeadIcon(){
        Debug.Log("setHead Icon");
        foreach (GameObject child in chatPanel.GetComponent<ChatControl>().bubbleList) { 

                child.transform.GetChild(1).GetComponent<Image>().sprite = headIcon;

            }

    }
    
}
