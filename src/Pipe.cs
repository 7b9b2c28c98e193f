/*
 * Pipe piece added at spawn time: it gets a random height of 0.7 to 1.3 times its scale and
 * counter-scales its first child so the cap keeps its size. It moves left while the round runs and
 * destroys itself past the left bound.
 */
using UnityEngine;

public class Pipe : MonoBehaviour
{
    private RectTransform rectTrans;


    private void Awake()
    {
        rectTrans = GetComponent<RectTransform>();
        //设置管道的高度
        transform.localScale = new Vector3(1, transform.localScale.y * Random.Range(0.7f, 1.3f), 1);
        //设置管口的方向和大小
        transform.GetChild(0).localScale = new Vector3(1, 1 / transform.localScale.y, 1);
    }

    // Update is called once per frame
    void Update()
    {
        if (Singleton<PipesController>.Instance.birdController.ifStart)
        {
            //根据自身速度移动
            rectTrans.Translate(new Vector3(-1.5f, 0, 0) * Time.deltaTime);
        }
        if (transform.position.x < Singleton<PipesController>.Instance.leftBound.position.x)
        {
            Destroy(gameObject);
        }
    }

}
