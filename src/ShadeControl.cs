/*
 * Slides this object between the origin and (6,15,0) over one second: Reveal moves it toward
 * (6,15,0), and Conceal moves it back. When the timer runs out, the object snaps exactly to the
 * end point for the current direction, so drift from uneven frame times is removed.
 */
using UnityEngine;

public class ShadeControl : Singleton<ShadeControl>
{
    private float time;
    private int sign;//方式，1 Reveal；-1 Conceal

    private void Awake()
    {
        Instance = this;
        sign = -1;
        time = 0;
    }
    private void Update()
    {
        if(time > 0)
        {
            time -= Time.deltaTime;

            this.transform.position += new Vector3(6,15,0) * Time.deltaTime * sign;//增量上需要乘以sign；
        }
        else if(sign == 1)
        {
            transform.position = new Vector3(6,15,0);
            
        }
        else{
            transform.position=Vector3.zero;
        }
    }
    public void Reveal()
    {
        time = 1;
        sign = 1;
    }
    public void Conceal()
    {
        time = 1;
        sign = -1;
    }
}
