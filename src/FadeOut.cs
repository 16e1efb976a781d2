/*
 * While fade is set, it eases this object's sc color and each object listed in otherSprites toward
 * transparent white every frame, disabling their BaseClass component as it goes.
 */
using UnityEngine;
using UnityEngine.UI;

public class FadeOut : BaseClass
{
    public bool fade;
    public BaseClass[] otherSprites;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (fade)
        {
            // The target is (1,1,1,0). With Game.deltaTime 0.016, each frame closes 16% of the
            // remaining gap, and a factor of 1 or more jumps straight to the target.
            sc.color = Color.Lerp(sc.color, Color.white * new Color(1, 1, 1, 0), Game.deltaTime * 10);
            for (int o = 0; o < otherSprites.Length; o++)
            {
                otherSprites[o].GetComponent<BaseClass>().enabled = false;
                otherSprites[o].sc.color = Color.Lerp(otherSprites[o].sc.color, Color.white * new Color(1, 1, 1, 0), Game.deltaTime * 10);
            }
        }
    }
}
