using UnityEngine;

public class killBlock : MonoBehaviour {
	private float x;
	private float y;
	private float z;
	private float speed=0.15f;
	// Use this for initialization
	void Start () {
	x=transform.localScale.x;
	y=transform.localScale.y;
	z=transform.localScale.z;
	
	}
	
	// Update is called once per frame
	void Update () {
	// This shrinks each axis by 0.15 per frame, clamped at zero, and stops once the X scale drops
	// below 0.01.
	if(transform.localScale.x>=0.01f)
	{
	x=Mathf.Max(x-speed,0);
	y=Mathf.Max(y-speed,0);
	z=Mathf.Max(z-speed,0);
	
	transform.Rotate(0.5f, 0.5f, 0.5f);
	transform.localScale= new Vector3(x,y,z);
	}
	}
}
