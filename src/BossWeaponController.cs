/*
 * Makes the boss fire on a timer. InvokeRepeating calls Fire first after delay seconds, then every
 * fireRate seconds. Each volley begins with ShotPattern, which randomly picks one of four layouts
 * and rotates every spawn point in place. A shot is then instantiated at each spawn with that
 * spawn's new rotation, and the sound plays. Because the rotations are written onto the spawn
 * transforms, they persist until the next volley changes them.
 */
using UnityEngine;

public class BossWeaponController : MonoBehaviour
{

    public GameObject shot;
    public Transform[] shotSpawns;
    public float fireRate;
    public float delay;

    private AudioSource audioSource;

    void Start ()
    {
        audioSource = GetComponent<AudioSource>();
        // Fire is invoked by its string name, so renaming the method silently stops the boss
        // firing.
        InvokeRepeating ("Fire", delay, fireRate);
    }

    void Fire()
    {
        // Rotating the spawns before the loop means each shot takes its rotation from this
        // volley's pattern.
        ShotPattern();
        for (int i = 0; i < shotSpawns.Length; i++)
        {
            Instantiate (shot, shotSpawns[i].position, shotSpawns[i].rotation);  
        }
        audioSource.Play();
    }

    void ShotPattern() {
        float rotationbyDegree = 0.0f;
        // The integer overload excludes the upper bound, giving cases 0 to 3.
        int randomPattern = Random.Range(0, 4); // See documentation for choosing integers

        switch (randomPattern)
        {
            case 0:
                for (int i = 0; i < shotSpawns.Length; i++)
                {
                    // Fan turning one way: spawn i gets 25·(i+1) degrees, e.g. 25, 50, 75.
                    rotationbyDegree += 25.0f;
                    shotSpawns[i].transform.eulerAngles = new Vector3(0.0f, 0.0f, rotationbyDegree);
                }
                break;
            case 1:
                for (int i = 0; i < shotSpawns.Length; i++)
                {
                    // Mirror of case 0: -25, -50, -75 and so on.
                    rotationbyDegree -= 25.0f;
                    shotSpawns[i].transform.eulerAngles = new Vector3(0.0f, 0.0f, rotationbyDegree);
                }
                break;
            case 2:
                for (int i = 0; i < shotSpawns.Length; i++)
                {
                    // Wider fan in 45-degree steps: 45, 90, 135 and so on.
                    rotationbyDegree += 45.0f;
                    shotSpawns[i].transform.eulerAngles = new Vector3(0.0f, 0.0f, rotationbyDegree);
                }
                break;
            case 3:
                int initialDirection = Random.Range(0, 2); // Up or Down random wave; {0, 1}
                for (int i = 0; i < shotSpawns.Length; i++)
                {
                    if (initialDirection == 0)
                    {
                        // Spawns at indices 0, 2, 5 and 7 form one group and all others the other;
                        // one group points at 0 degrees and the other at 180, and initialDirection
                        // swaps which group gets which.
                        if (i == 0 || i == 2 || i == 5 || i == 7)
                        {
                            rotationbyDegree = 0.0f;
                        }
                        else
                        {
                            rotationbyDegree = 180.0f;
                        }
                    }
                    else
                    {
                        if (i == 0 || i == 2 || i == 5 || i == 7)
                        {
                            rotationbyDegree = 180.0f;
                        }
                        else
                        {
                            rotationbyDegree = 0.0f;
                        }
                    }
                    shotSpawns[i].transform.eulerAngles = new Vector3(0.0f, 0.0f, rotationbyDegree);
                }
                break;
            default:
                break;
        }
    }
}
