/*
 * Each LateUpdate sets this object to its start position plus the main camera's position times
 * (scale minus 1).
 */
using UnityEngine;

public class Parallax : BaseClass
{
    private Vector3 startPos;

    private Transform camTrans;

    public Vector2 scale;

    private void Start()
    {
        this.startPos = this.tc.position;
        if (this.camTrans == null)
        {
            this.camTrans = Camera.main.transform;
        }
    }

    private void LateUpdate()
    {
        // With scale.x 0.5 and camera x 10, x shifts by -5.
        this.tc.position = this.startPos + new Vector3(this.camTrans.position.x * this.scale.x - this.camTrans.position.x, this.camTrans.position.y * this.scale.y - this.camTrans.position.y, 0f);
    }
}
