/*
 * Moves an effect from emitPos in a randomized direction, then steers it to targetPos and destroys
 * it on arrival. Init turns emitDir by a random whole angle from -45 to 44 degrees about the axis
 * at right angles to up and emitDir, scales it, and starts Fly. Over the first FADE_DURATION
 * seconds, Fly blends the heading from that direction to the target direction while the speed
 * rises from 1.5 to 3 units per second. At the end it snaps to the target, calls onFinish and
 * destroys the object.
 */
using UnityEngine;
using System.Collections;
// 随机方向飞出一定距离，然后飞向指定位置
// 一般用于UI特效
public class UIFlyEffect : MonoBehaviour 
{
    const int MIN_ANGLE = -45;
    const int MAX_ANGLE = 45;
    const float MIN_AMP = 0.5f;
    const float MAX_AMP = 1f;
    const float FADE_DURATION = 0.5f;
    const float MIN_SPEED = 1.5f;
    const float MAX_SPEED = 3f;

    public void Init(Vector3 emitDir, 
                     Vector3 emitPos, 
                     Vector3 targetPos,
                     System.Action onFinish)
    {
        transform.position = emitPos;

        Vector3 velocity = Quaternion.AngleAxis(
            Random.Range(MIN_ANGLE, MAX_ANGLE), 
            Vector3.Cross(Vector3.up, emitDir)) * emitDir;
        velocity *= Random.Range(MIN_AMP, MAX_AMP);
        StartCoroutine(Fly(velocity, targetPos, onFinish));
    }

    IEnumerator Fly(Vector3 velocity, 
                    Vector3 targetPos,
                    System.Action onFinish)
    {
        var tr = transform;
        Vector3 dest = targetPos;
        // The target keeps the current z, so the flight stays in the effect's own plane.
        dest.z = tr.position.z;
        Vector3 dir = dest - tr.position;
        float sec = 0f;
        while (dir.magnitude > 0.02f)
        {
            Vector3 dirNormal = dir.normalized;
            Vector3 baseVelocity = Vector3.Lerp(
                velocity, dirNormal, sec / FADE_DURATION);
            float baseAmp = Mathf.Lerp(MIN_SPEED, MAX_SPEED, sec / FADE_DURATION);
            // The blend is renormalized, so the random amplitude from Init only weights the blend;
            // the step length comes from baseAmp.
            baseVelocity = baseVelocity.normalized * (Time.deltaTime * baseAmp);

            // Ends early when the step points within about 30 degrees of the target and would
            // overshoot it, so the snap below lands it without circling.
            if (Vector3.Dot(baseVelocity.normalized, dirNormal) > 0.866f && //30度范围
                baseVelocity.sqrMagnitude > dir.sqrMagnitude)
            {
                break;
            }
            tr.position += baseVelocity;
            yield return null;
            sec += Time.deltaTime;
            dir = dest - tr.position;
        }
        transform.position = dest;

        if (null != onFinish)
        {
            onFinish();
        }
        Destroy(gameObject);
    }
}
