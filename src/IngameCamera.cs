using UnityEngine;
using System.Collections;

public class IngameCamera : MonoBehaviour
{
    public Camera Camera { get; private set; }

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

        StartCoroutine(ShakeCamera(values));
    }

    IEnumerator ShakeCamera(CameraShakeValues values)
    {
        float timer = 0;
        // The shake offsets around the local position at its start. That position is restored when
        // the shake ends.
        Vector3 origLocalPos = transform.localPosition;

        while (timer <= 1)
        {
            // The timer runs 0 to 1 over values.Time seconds, and the amplitude fades out
            // linearly.
            timer += Time.deltaTime / values.Time;
            float invertedTimer = 1 - timer;

            float shakeX = Random.Range(-values.Power, values.Power) * invertedTimer;
            float shakeY = Random.Range(-values.Power, values.Power) * invertedTimer;
            float shakeZ = Random.Range(-values.Power, values.Power) * invertedTimer;
            Vector3 shake = new Vector3(shakeX, shakeY, shakeZ);

            transform.localPosition = origLocalPos + shake;

            yield return null;
        }

        transform.localPosition = origLocalPos;
    }
}
