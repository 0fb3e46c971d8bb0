/*
 * Hides a set of GameObjects when the component starts, then shows them again after one of three
 * waits, checked in this order: the end of the first frame, a number of seconds, or a number of
 * frames. After showing them it disables itself, so Update stops running. A disconnect event from
 * the shared TibProxy hides the targets again at any later time, since the handler stays attached
 * until the component is destroyed.
 */
using System.Collections;
using System.Collections.Generic;
using MisaTix.Library;
using UnityEngine;
using Events = MisaTix.Library.Client.Events;

namespace MisaTix.Unity
{
	public class ActivateAfterDelay : MonoBehaviour 
	{
		public GameObject[] targets;
		public bool endOfFrame;
		public int delaySeconds;
		public int delayFrames;

		private int _enableFrame;
		
		#region Unity Events
		private IEnumerator Start()
		{
			// Removing the handler before adding it keeps exactly one subscription.
			TibProxy.Instance.onDisconnectEvent -= Instance_onDisconnectEvent;
			TibProxy.Instance.onDisconnectEvent += Instance_onDisconnectEvent;

			for (var i = 0; i < targets.Length; i++)
			{
				targets[i].SetActive(false);
			}

			if (endOfFrame)
			{
				yield return new WaitForEndOfFrame();
				for (var i = 0; i < targets.Length; i++)
				{
					targets[i].SetActive(true);
				}
				this.enabled = false;
			}
			else if (delaySeconds > 0)
			{
				yield return new WaitForSeconds(delaySeconds);
				for (var i = 0; i < targets.Length; i++)
				{
					targets[i].SetActive(true);
				}
				this.enabled = false;
			}
			else
			{
				// Frame mode: for example, at frame 100 with delayFrames 3, Update shows the
				// targets from frame 103.
				_enableFrame = Time.frameCount + delayFrames;
			}			
		}

		void Instance_onDisconnectEvent(object sender, Events.DisconnectEventArgs e)
		{
			for (var i = 0; i < targets.Length; i++)
			{
				targets[i].SetActive(false);
			}
		}

		private void Update()
		{
			// _enableFrame stays 0 unless frame mode sets it.
			if(_enableFrame > 0 && Time.frameCount >= _enableFrame)
			{
				for (var i = 0; i < targets.Length; i++)
				{
					targets[i].SetActive(true);
				}
				this.enabled = false;
			}
		}

		private void OnDestroy()
		{
			// Detaches from the shared TibProxy instance so it no longer calls into a destroyed
			// component.
			TibProxy.Instance.onDisconnectEvent -= Instance_onDisconnectEvent;
		}
		#endregion
	}
}
