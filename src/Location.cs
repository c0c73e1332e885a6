/*
 * On start, finds the scene object named after this one with an R suffix, parents it here and
 * hides it; SetActive toggles it.
 */
using UnityEngine;

public class Location : MonoBehaviour
{
	private int ID;
	public GameObject loc;


	void Start()
	{
		loc = GameObject.Find(this.name + "R");
		if (loc)
		{
			loc.transform.parent = this.transform;
			loc.SetActive(false);
		}
	}

	public void SetActive(bool on)
	{
		loc.SetActive(on);
	}

}
