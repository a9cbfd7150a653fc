using UnityEngine;

/// <summary>
/// Carries an explosion on along the heading of what exploded, slowing until it stops.
/// </summary>
public class ExplosionMomentum : MonoBehaviour
{
    public float drag = 2f;

    private Vector3 heading;
    private float speed;

    public void SetMomentum(Vector3 heading, float speed)
    {
        this.heading = heading.normalized;
        this.speed = speed;
    }

    public void Update()
    {
        if (speed <= 0)
        {
            return;
        }
        transform.position += heading * speed * Time.deltaTime;
        speed = Mathf.Max(0, speed - speed * drag * Time.deltaTime);
    }
}
