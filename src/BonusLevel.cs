/*
 * Cycles groups of light objects on a timer while enabled: left lights, right lights, both, then
 * the full-dark object, and back to left. Each step first switches every group off, so one group
 * shows at a time.
 */
using UnityEngine;

public class BonusLevel : MonoBehaviour {

	private int lightCounter;
	private float interval_time = 3f;

	public GameObject[] leftLights;
	public GameObject[] rightLights;
	public GameObject[] bothLights;
	public GameObject fullDark;

	void OnEnable()
	{
		lightCounter = 0;
		// Cancelling first keeps re-enabling from starting a second, overlapping timer chain.
		CancelInvoke("StartLight");
		Invoke("StartLight",interval_time);
	}

	private void StartLight()
	{
		TurnOffAllLights();

		if(lightCounter == 0)
		{
			TurnOnLeftLight();
		}
		else if(lightCounter == 1)
		{
			TurnOnRightLight();
		}
		else if(lightCounter == 2)
		{
			TurnOnBothLights();
		}
		else if(lightCounter == 3)
		{
			TurnOffBothLights();
		}

		lightCounter++;

		// Wraps after step 3, so with the 3-second interval the pattern repeats every 12 seconds.
		if(lightCounter == 4)
			lightCounter = 0;
		
		Invoke("StartLight",interval_time);
	}


	private void TurnOnLeftLight()
	{
		foreach(GameObject g in leftLights)
		{
			g.SetActive(true);
		}
	}
	
	private void TurnOnRightLight()
	{
		foreach(GameObject g in rightLights)
		{
			g.SetActive(true);
		}
	}
	
	private void TurnOnBothLights()
	{
		foreach(GameObject g in bothLights)
		{
			g.SetActive(true);
		}
	}
	
	private void TurnOffBothLights()
	{
		fullDark.SetActive(true);
	}

	private void TurnOffAllLights()
	{
		foreach(GameObject g in leftLights)
		{
			g.SetActive(false);
		}

		foreach(GameObject g in rightLights)
		{
			g.SetActive(false);
		}

		foreach(GameObject g in bothLights)
		{
			g.SetActive(false);
		}

		fullDark.SetActive(false);
	}
}
