/*
 * Runs the bird of a pipe-dodging minigame. While the round is on and the bird is below the upper
 * bound, Fire1 sets an upward velocity, and the sprite tilts by the sign of its vertical speed.
 * Any trigger contact ends the round by freezing the body. StartGame resets the position, clears
 * spawned pipes and the score, and shortens the pipe spawn interval each new round.
 */
using UnityEngine;
using UnityEngine.UI;

public class BirdController : MonoBehaviour
{
    public float angle = 6;
    public float jumpSpeed = 6;
    /// <summary>
    /// Static, so the round count, and with it the interval shrinking, carries across every
    /// instance.
    /// </summary>
    public static int gameTime = 0;

    public Button start;

    public GameObject gameOverImg;

    //小鸟的物理
    Rigidbody2D rb;

    public Transform upperBound;
    public Transform initialPos;

    public bool ifStart = false;

    public Text generateInterTxt;

    private void Awake()
    {
        rb = GetComponent<Rigidbody2D>();

    }

    // Update is called once per frame
    void Update()
    {
        if (ifStart && transform.position.y < upperBound.position.y)
        {
            if (Input.GetAxis("Fire1") > 0)
            {
                //给予小鸟一个竖直速度
                rb.velocity = new Vector2(rb.velocity.x, jumpSpeed);
            }

        }
        if(rb.velocity.y>0)
        {
            transform.localEulerAngles = new Vector3(0, 0, angle);
        }
        else if(rb.velocity.y < 0)
        {
            transform.localEulerAngles = new Vector3(0, 0, -angle);
        }
        else
        {
            transform.localEulerAngles = Vector3.zero;
        }

    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        ifStart = false;
        gameOverImg.SetActive(true);
        // A static body has no gravity or movement until StartGame switches it back to Dynamic.
        rb.bodyType = RigidbodyType2D.Static;
    }

    public void StartGame()
    {
        gameTime++;
        // Round n multiplies by 0.98 n-1 more times on top of earlier rounds. Starting from 2.0,
        // round 2 gives 1.96 and round 3 about 1.88; the next line keeps the result at least 1.
        for (int i = 1; i < gameTime; i++)
        {
            Singleton<PipesController>.Instance.generateInterval *= 0.98f;
        }
        Singleton<PipesController>.Instance.generateInterval = Mathf.Max(1,Singleton<PipesController>.Instance.generateInterval);
        generateInterTxt.text = Singleton<PipesController>.Instance.generateInterval.ToString("f2");

        start.gameObject.SetActive(false);
        gameOverImg.SetActive(false);

        ifStart = true;
        //小鸟产生重力
        rb.bodyType = RigidbodyType2D.Dynamic;

        transform.position = initialPos.position;

        if(Singleton<PipesController>.Instance.transform.childCount > 0)
        {
            for(int i=0;i<Singleton<PipesController>.Instance.transform.childCount;i++)
            {
                Destroy(Singleton<PipesController>.Instance.transform.GetChild(i).gameObject);
            }
        }
        Singleton<PipesController>.Instance.score = 0;
        Singleton<PipesController>.Instance.scoreTxt.text = Singleton<PipesController>.Instance.score.ToString();

    }
}
