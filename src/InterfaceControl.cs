/*
 * App window that opens its chat panel 0.25 seconds after enabling, matching the open animation,
 * and hides it on Escape.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class InterfaceControl : GUIBase
{
    public Transform ChatPanel;
    private void OnEnable() {
        StartCoroutine(ActiveChatPanel());
    }

    IEnumerator ActiveChatPanel()
    {
        yield return new WaitForSeconds(0.25f);
        ChatPanel.gameObject.SetActive(true);
    }

    protected override void Update() {
        base.Update();
        if (Input.GetKeyDown(KeyCode.Escape)) {
            ChatPanel.gameObject.SetActive(false);
        }
    }
}
