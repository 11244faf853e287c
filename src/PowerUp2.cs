/*
 * Destroys whatever enters its trigger. From the first hit, runout counts down from time by one
 * each frame, and the object destroys itself at zero.
 */
using UnityEngine;

public class PowerUp2 : MonoBehaviour {

	public float time;
	public float runout;
	public int flag;

	void Awake()
	{
		runout = time;
	}

	void  Update()
	{
		if( flag == 1 )
		{
			runout--;
			
			if( runout <= 0 )
			{
				GameObject.Destroy ( gameObject );
			}
		}
	}

	void OnTriggerEnter2D ( Collider2D other ){
		GameObject.Destroy (other.gameObject );
		flag = 1;
	}
}
