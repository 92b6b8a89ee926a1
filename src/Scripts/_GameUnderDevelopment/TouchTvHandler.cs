/*
 * Maps game states to the UI object the EventSystem should select first. SetFirstSelected checks
 * every entry, so with several matches the last one wins and with none the selection stays
 * unchanged.
 */
using UnityEngine;
using UnityEngine.EventSystems;

[System.Serializable]
public class FirstSelected
{
	public EGameState state;
	public GameObject obj;
}

public class TouchTvHandler : MonoBehaviour 
{
	[SerializeField]
	private EventSystem eventSystemRef;
	[SerializeField]
	private FirstSelected[] firstSelected;
	// Use this for initialization
	void Start () 
	{
		if(eventSystemRef == null)
		{
			Debug.Log ("EventSystem is NULL");
		}
	}
	
	public void SetFirstSelected(EGameState _state)
	{
		for(int i=0;i<firstSelected.Length;i++)
		{
			if(firstSelected[i].state == _state)
			{
				eventSystemRef.SetSelectedGameObject(firstSelected[i].obj);
			}
		}
	}
}
