/*
 * Starts coroutines that wait or interpolate frame by frame. Delay counts game time, which stands
 * still while DrakkarTime.Pause is set, then calls fn with 1. Lerp passes t/time to lerp each
 * frame, through the curve when one is given, then a final 1 to lerp and 1 to end; a zero time
 * gives only the final calls. GUI tweens count unscaled time, so they keep moving during a pause.
 */
using System;
using System.Collections;
using UnityEngine;

namespace Drakkar
{
	// Runs on coroutines of the given MonoBehaviour, so they end with it
	public static class Tweener
	{
		public static void DelayCall(MonoBehaviour mono, Action<float> fn, float delay)
		{
			mono.StartCoroutine(Delay(fn, delay));
		}
		
		public static void DelayScCall(MonoBehaviour mono, Action<float, State_Controller> fn, float delay, State_Controller sc)
		{
			mono.StartCoroutine(Delay((t) => fn(t, sc), delay));
		}
		
		public static void LerpCall(MonoBehaviour mono, Action<float> lerp, Action<float> end, float time, object curve = null)
		{
			// A curve argument that is not an AnimationCurve counts as none.
			mono.StartCoroutine(Lerp(lerp, end, time, curve as AnimationCurve, false));
		}
		
		public static void LerpCallGUI(MonoBehaviour mono, Action<float> lerp, Action<float> end, float time, object curve)
		{
			mono.StartCoroutine(Lerp(lerp, end, time, curve as AnimationCurve, true));
		}
		
		static IEnumerator Delay(Action<float> fn, float delay)
		{
			for(float t = 0; t < delay; t += DrakkarTime.DeltaTime())
				yield return null;
			fn(1f);
		}
		
		static IEnumerator Lerp(Action<float> lerp, Action<float> end, float time, AnimationCurve curve, bool gui)
		{
			for(float t = 0; t < time; t += gui ? DrakkarTime.GUIdeltaTime : DrakkarTime.DeltaTime())
			{
				if(lerp != null) lerp(curve != null ? curve.Evaluate(t / time) : t / time);
				yield return null;
			}
			if(lerp != null) lerp(curve != null ? curve.Evaluate(1f) : 1f);
			if(end != null) end(1f);
		}
	}
}
