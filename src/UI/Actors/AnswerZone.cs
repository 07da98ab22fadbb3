/*
 * Represents one clickable difference on a level image. Init stores its id, names the GameObject
 * after it and hides it. A click reports the id through AnswerFoundCallback and then plays the
 * found effects.
 */
using UnityEngine;
using System;

using FenleZo.UItools;
using FenleZo.FindDiff.Model.Manager;

namespace FenleZo.FindDiff.UI.Actors
{
	public class AnswerZone : MonoBehaviour 
	{
		
		private int answerId;
		private UIStateItem stateItem;
		private AudioSource audioSource;
			
		public ParticleSystem foundEffectsParticleSystem;

		public Action<int> AnswerFoundCallback;
			
		void Start() 
		{
			// Init fetches the components too, so it still works when it is called before Start.
			InitComponents();
		}
		
		private void InitComponents()
		{
			stateItem = GetComponent<UIStateItem>();
			audioSource = GetComponent<AudioSource>();
		}

		public void Init(int answerId)
		{
			this.answerId = answerId;
			// For example, id 3 renames the object to "3".
			name = answerId.ToString();

			InitComponents();
			HideAnswer();
		}
		
		public void AnswerClick()
		{
			// The callback is optional, and the effects play on every click whether or not it is
			// set.
			if(AnswerFoundCallback != null)
			{
				AnswerFoundCallback(answerId);							
			}

			AnswerFoundEffects();
		}

		
		public void ShowAnswer()
		{
			stateItem.SetStateActive();
		}
		
		public void HideAnswer()
		{
			stateItem.SetStateInactive();
		}

		private void AnswerFoundEffects()
		{
			// Sound depends on the global setting, but the particles always play.
			if(Sound.Instance.IsSoundOn)
			{
				audioSource.Play();
			}
			foundEffectsParticleSystem.Play();
		}
	}
}
