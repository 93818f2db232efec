using UnityEngine;


public class StraightMovement : MonoBehaviour
{
	private int timesWrapped;
	public float speed;
	private Rigidbody2D rb2D;
	
	void Start () 
	{
		rb2D = GetComponent<Rigidbody2D>();
		// The body moves along its local up at the set speed from its first frame.
		rb2D.velocity = transform.up * speed;
		timesWrapped = 0;
	}

	public void IncrementTimesWrapped()
	{
		// Only player bullets keep a wrap count.
		if(tag == "Player Bullet")
		timesWrapped++;
	}

	public int GetTimesWrapped()
	{
		return timesWrapped;
	}
}
