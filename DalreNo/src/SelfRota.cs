/*
 * Spins every object in go about its up axis and bobs them together, reversing when go[0]'s local
 * height leaves the range. Start overwrites inspector values with 60 degrees/s, 0.1 units/s and a
 * 0.01 range.
 */
using UnityEngine;

public class SelfRota : MonoBehaviour {

	public GameObject[] go;
	public float rotateSpeed;
	public float flectuationSpeed;
	
	public  float flectuationRange ;

	float originY;

	bool direction = true;

	void Start () {
        if (go.Length!=0)
        {
			originY = go[0].transform.localPosition.y;
        }
		rotateSpeed = 60.0f;
		flectuationSpeed = 0.1f;
		
		flectuationRange = 0.01f;
	}
	
	// Update is called once per frame
	void Update () {
	
		// With originY 0 the motion turns down above 0.01 and turns up below -0.01.
		if (go[0].transform.localPosition.y - (originY + flectuationRange )>0)
		{
			direction =false;
		}
		else
			if(originY - flectuationRange - go[0].transform.localPosition.y >0)
		{
			direction = true;
		}
		for (int i = 0; i < go.Length; i++)
		{

			go[i].transform.Rotate(Vector3.up * Time.deltaTime * rotateSpeed);
			if (direction)
			{
				// Translate works in local space by default, so each object moves along its own up
				// axis while it spins.
				go[i].transform. Translate(Vector3.up * Time.deltaTime * flectuationSpeed);

			}
			else
			{
				go[i].transform.  Translate(Vector3.up * Time.deltaTime * -flectuationSpeed);
			}
		}
	}
}
