/*
 * Destroys its own GameObject lifeTime seconds after it starts.
 */
using UnityEngine;

public class DestroyByTime : MonoBehaviour
{
    public float lifeTime;

    void Start ()
    {
        Destroy (gameObject, lifeTime);
    }
}
