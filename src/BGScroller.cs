/*
 * Scrolls this object's material texture upward, using an offset of elapsed game time times
 * scrollSpeed.
 */
using UnityEngine;

public class BGScroller : MonoBehaviour
{
    public float scrollSpeed;
    void Update()
    {
        Vector2 offset = new Vector2(0f, Time.time * scrollSpeed);

        GetComponent<Renderer>().material.mainTextureOffset = offset;
    }
}
