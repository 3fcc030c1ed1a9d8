// Plain stand-in for DOTween (DG.Tweening), which can't be had here: only DOVirtual.DelayedCall, the one member that src/ calls.
// Its calls wait on a hidden object of the scene, ticked by the engine stand-in's frames, and go with the scene when it is unloaded.
using System.Collections;
using UnityEngine;

namespace DG.Tweening {
	public delegate void TweenCallback ();

	public static class DOVirtual {
		class Timer : MonoBehaviour {}

		/// <summary>
		/// Returns nothing, unlike DOTween, which returns the Tween.
		/// </summary>
		public static void DelayedCall (float delay, TweenCallback callback) {
			Timer timer = GameObject.FindGameObjectWithTag("DOTween")?.GetComponent<Timer>() ?? new GameObject("[DOTween]") { tag = "DOTween" }.AddComponent<Timer>();
			timer.StartCoroutine(Wait(delay, callback));
		}

		static IEnumerator Wait (float delay, TweenCallback callback) {
			yield return new WaitForSeconds(delay);
			callback();
		}
	}
}
