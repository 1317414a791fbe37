/*
 * Drifts the object toward a random point within ±BoundX and ±BoundY of its starting local
 * position, easing in and picking a new target on each axis once it gets within 0.001 of it.
 */
using UnityEngine;

internal class FloatingObject : MonoBehaviourBase
{
    private float startX, startY;
    private float targetX, targetY;

    public float BoundX = 0f;
    public float BoundY = 0f;

    void Start()
    {
        this.startX = transform.localPosition.x;
        this.startY = transform.localPosition.y;

        this.ResetX();
        this.ResetY();
    }

    void Update()
    {
        Vector3 curPos = transform.localPosition;
        // Each frame covers a twentieth of the remaining gap, scaled by timeScale: a target 1 unit
        // away gives a 0.05 step, and a paused game stops the motion.
        transform.Translate(new Vector3((this.targetX - curPos.x) / 20f, (this.targetY - curPos.y) / 20f, 0f) * Time.timeScale);

        if (Mathf.Abs(curPos.x - targetX) < 0.001f)
            this.ResetX();

        if (Mathf.Abs(curPos.y - targetY) < 0.001f)
            this.ResetY();
    }

    private void ResetX()
    {
        this.targetX = this.startX + Random.Range(-this.BoundX, this.BoundX);
    }

    private void ResetY()
    {
        this.targetY = this.startY + Random.Range(-this.BoundY, this.BoundY);
    }
}
