/*
 * Asset pairing one dialogue text with the bonus it grants.
 */
using UnityEngine;
[CreateAssetMenu(menuName = "ChatCPU/DialogueData", fileName = "New Dialogue")]
public class DialogueData : ScriptableObject
{
    [TextArea]
    public string dialogue;
    public Bonus bonusType;

}
