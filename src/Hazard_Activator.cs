/*
 * Sends each HazardEvent's message to this object's State_Controller once the timer reaches its
 * time, cycling through the list without end.
 */
using UnityEngine;

using Drakkar;

[System.Serializable]
public class HazardEvent
{
	public float time;
	public string message;
}

public class Hazard_Activator : MonoBehaviour
{
	public float TimeOffset;
	public HazardEvent[] Events;
	
	Drakkar.State_Controller sc;
	
	float time;
	int evento;
	int maxeventi;
	
	void Start()
	{		
		time=TimeOffset;
		evento=0;
		maxeventi = Events.Length;
		
		sc=GetComponent<Drakkar.State_Controller>();
	
	}
	
	void Update()
	{
		if (time>= Events [evento].time)
		{
			sc.Get_Msg(Events[evento].message, sc);
			evento++;
		}
			
		// Later cycles restart the timer at 0, so TimeOffset only shifts the first cycle.
		if (evento >= maxeventi)
		{
			evento=0;
			time=0;
		}
		else
		{
			time+=DrakkarTime.DeltaTime();
		}	
	}
}
