/*
 * Plays a scripted chat. While the panel sits at local x near 0, a left click shows each bubble in
 * turn, one per second, setting its text and capping wide lines at maxTextWidth. A right click
 * slides the panel to x 800, stops the sequence and hides every bubble so it can play again.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ChatControl : MonoBehaviour
{
    public List<string> dialogList;
    public List<GameObject> bubbleList;
    public float offsetAmount = 1000f;
    public float maxTextWidth = 425f;
    public Transform chatPort;  

    private bool runOut;

    // Update is called once per frame
    void Update()
    {
        backToMain();
        if (!runOut)
        {
            generateBubble();
        }
    }

    private void backToMain()
    {
        if (Input.GetMouseButtonDown(1))
        {
            transform.DOLocalMoveX(800, 0.5f);
            StopAllCoroutines();
            runOut = false;
            foreach(GameObject bubble in bubbleList) {
                bubble.SetActive(false);
            }
        }
    }
    private void generateBubble()
    {
        if (transform.localPosition.x < 0.1f && Input.GetMouseButtonDown(0))
        {
            StartCoroutine(generateHelper());
            runOut = true;
        }
    }

    IEnumerator generateHelper()
    {
        // Indexes bubbleList by dialogList position, so there must be at least as many bubbles as
        // lines.
        for (int i = 0; i < dialogList.Count; i++)
        {
            bubbleList[i].SetActive(true);
            var ui = bubbleList[i].GetComponentInChildren<Text>();
            ui.text = dialogList[i];
            if (ui.preferredWidth > maxTextWidth)
            {
                ui.GetComponent<LayoutElement>().preferredWidth = maxTextWidth;
            }
            yield return new WaitForSeconds(1f);
        }
        runOut = true;
    }

}
