/*
 * Moves the boss toward a target point at 1 unit per second. The first target is (0, 4.5) for the
 * entrance. After that, a coroutine picks a random point every 5 seconds, in x from -1 to 1 and y
 * from 0.25 to 5.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BossMovement : MonoBehaviour
{
    private bool bossEntrance;
    private Vector3 targetPosition;

    void Start()
    {
        bossEntrance = true;
        // The coroutine sets the entrance target synchronously before its first yield, so Update
        // never chases an unset target.
        StartCoroutine(FindNewPosition());
    }

    void Update() {
        MoveTowardsNewPosition();
    }

    private void MoveTowardsNewPosition() {
        float speed = 1.0f;
        Vector3 currentPosition = transform.position;
        // Stopping within 0.1 prevents jitter from overshooting the exact point.
        if (Vector3.Distance(currentPosition, targetPosition) > 0.1f) {
            Vector3 direction = targetPosition - currentPosition;
            direction.Normalize();
            transform.Translate(direction.x * speed * Time.deltaTime, direction.y * speed * Time.deltaTime, direction.z * speed * Time.deltaTime, Space.World);
        }
    }

    private IEnumerator FindNewPosition()
    {
        while (true)
        {
            if (bossEntrance) {
                targetPosition = new Vector3(0.0f, 4.5f, 0.0f);
                bossEntrance = false;
                // Together with the wait at the end of the loop, the entrance target is held for 5
                // seconds before the first random target is chosen.
                yield return new WaitForSeconds(5.0f);
            }

            if (!bossEntrance) {
                targetPosition = new Vector3(Random.Range(-1.0f, 1.0f), Random.Range(0.25f, 5.0f), 0.0f);
            }

            yield return new WaitForSeconds(5.0f);
        }
    }
}
