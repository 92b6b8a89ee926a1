/*
 * Reveals a star by setting its Animator's "show" bool when SetShowStar is called.
 */
using UnityEngine;

public class StarController : MonoBehaviour {
	[SerializeField]
	private Animator animRef;
	// Use this for initialization
	void Start () {
		if(animRef == null)
		{
			Debug.Log ("Anim is NULL");
		}	
	}

	public void SetShowStar()
	{
		animRef.SetBool ("show", true);
	}
}
