using System.Collections.Generic;
using UnityEngine;

namespace Drakkar
{
	// A named sequence (its object's name) playing its Animation
	public class Sequencer : MonoBehaviour
	{
		public static Dictionary<string, Sequencer> Sequences;
		
		void Awake()
		{
			if(Sequences == null) Sequences = new Dictionary<string, Sequencer>();
			Sequences[name] = this;
		}
		
		public void Play()
		{
			animation.Play();
		}
	}
}
