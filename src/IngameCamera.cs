/*
 * Wraps the scene camera and shakes it by offsetting its local position around where it stood when
 * the shake began. Shake ignores zero or negative power or time, stops any running shake and
 * restores that position, then starts a coroutine that fades random offsets out.
 */
using UnityEngine;
using System.Collections;

public class IngameCamera : MonoBehaviour
{
    public Camera Camera { get; private set; }

    Coroutine m_shakeRoutine;
    Vector3 m_origLocalPos;

    private void Awake()
    {
        Camera = GetComponent<Camera>();
    }

    public void Shake(CameraShakeValues values)
    {
        if (values.Power <= 0 || values.Time <= 0)
        {
            return;
        }

        // A new shake replaces a running one, from the position that one started at.
        if (m_shakeRoutine != null)
        {
            StopCoroutine(m_shakeRoutine);
            transform.localPosition = m_origLocalPos;
        }

        m_shakeRoutine = StartCoroutine(ShakeCamera(values));
    }

    IEnumerator ShakeCamera(CameraShakeValues values)
    {
        float timer = 0;
        m_origLocalPos = transform.localPosition;

        while (timer <= 1)
        {
            // The timer reaches 1 after values.Time seconds of scaled time; e.g. Time 2 at 60 fps
            // adds about 0.0083 per frame, so offsets shrink linearly from full power to zero.
            timer += Time.deltaTime / values.Time;
            float invertedTimer = 1 - timer;

            float shakeX = Random.Range(-values.Power, values.Power) * invertedTimer;
            float shakeY = Random.Range(-values.Power, values.Power) * invertedTimer;
            float shakeZ = Random.Range(-values.Power, values.Power) * invertedTimer;
            Vector3 shake = new Vector3(shakeX, shakeY, shakeZ);

            transform.localPosition = m_origLocalPos + shake;

            yield return null;
        }

        transform.localPosition = m_origLocalPos;
        m_shakeRoutine = null;
    }
}
