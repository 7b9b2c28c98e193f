/*
 * Singleton that holds shared scene references: the drag parent, two slot sprites and a popup
 * window.
 */
using UnityEngine;

public class ObjectManager : Singleton<ObjectManager>
{
    public Transform UIcenter;
    public Sprite _Transparent;
    public Sprite _Placeholder;
    public JumpWindow _JumpWindow;

    private void Awake()
    {
        Instance = this;
    }
}
