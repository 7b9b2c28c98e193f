/*
 * Sets the scrollbar to 1 on the first frame and on each frame after one in which the watched
 * transform's scale was not exactly Vector3.one.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScrollViewFix : MonoBehaviour
{
    [SerializeField]
    private Transform Scale;
    [SerializeField]
    private Scrollbar view;
    private Vector3 prevsize;

    private void Awake()
    {
        prevsize = Vector3.zero;
    }
   
    void Update()
    {
        if(prevsize != Vector3.one) view.value = 1;
        prevsize = Scale.localScale;
    }
}
