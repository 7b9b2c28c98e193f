/*
 * Spawns an upper and lower pipe pair every generateInterval seconds while the bird round runs. On
 * each spawn, if the oldest remaining pipe is left of the score line, it adds shieldAmount to both
 * the score and the linked app's shield.
 */
using UnityEngine;
using UnityEngine.UI;

public class PipesController : Singleton<PipesController>
{
    public AppBase appBase;
    public float generateInterval;
    public Text scoreTxt;

    public BirdController birdController;

    public Transform leftBound;
    public Transform scoreBound;

    public int shieldAmount = 20;

    public GameObject upPipe;
    public GameObject downPipe;
    RectTransform rectTrans_up;
    RectTransform rectTrans_down;

    float nextPipe;
    public int score;

    void Awake()
    {
        // Registers itself as the shared instance used by the bird and pipe scripts.
        Singleton<PipesController>.Instance = this;
        nextPipe = Time.time;
        rectTrans_up = upPipe.GetComponent<RectTransform>();
        rectTrans_down = downPipe.GetComponent<RectTransform>();
    }

    void Update()
    {
        if (birdController.ifStart && Time.time > nextPipe)
        {
            nextPipe = Time.time + generateInterval;
            var up = Instantiate(upPipe, transform);
            var down = Instantiate(downPipe, transform);
            up.AddComponent<Pipe>();
            down.AddComponent<Pipe>();
            if (transform.GetChild(0).position.x <scoreBound.position.x)
            {
                score += shieldAmount;
                appBase.shielding += shieldAmount;
                scoreTxt.text = score.ToString();
            }
        }
    }
}
