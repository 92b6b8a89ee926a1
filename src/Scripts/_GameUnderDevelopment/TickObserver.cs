/*
 * Turns row-finished calls into StatsController's events. The tick and cross completions of the
 * same row raise the same event, so the result sequence advances whichever mark was shown.
 */
using UnityEngine;

public class TickObserver : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
	{
	
	}

	public void Tick1Done()
	{
		EventManager.Instance.ExecuteEvent ("Tick1AnimDone");
	}

	public void Tick2Done()
	{
		EventManager.Instance.ExecuteEvent ("Tick2AnimDone");
	}

	public void Tick3Done()
	{
		EventManager.Instance.ExecuteEvent ("Tick3AnimDone");
	}

	public void Cross1Done()
	{
		EventManager.Instance.ExecuteEvent ("Tick1AnimDone");
	}

	public void Cross2Done()
	{
		EventManager.Instance.ExecuteEvent ("Tick2AnimDone");
	}
	
	public void Cross3Done()
	{
		EventManager.Instance.ExecuteEvent ("Tick3AnimDone");
	}
}
