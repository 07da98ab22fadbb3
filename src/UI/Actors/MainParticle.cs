/*
 * Gives shared Play and Stop access to the ParticleSystem on this object; both popups start it
 * when shown and stop it when the user closes them.
 */
using UnityEngine;
using UnityEngine.UI;
using FenleZo.FindDiff.Model;

namespace FenleZo.FindDiff.UI.Actors
{
	[DisallowMultipleComponent]
	[SelectionBase]
	public class MainParticle : Singleton<MainParticle>
	{
		/////////////////////////////////////////////////////////////////////////////////////////
		ParticleSystem particleSystem;

		/////////////////////////////////////////////////////////////////////////////////////////
		void Awake()
		{
			particleSystem = this.GetComponent<ParticleSystem>();
		}

		/////////////////////////////////////////////////////////////////////////////////////////
		public void Play()
		{
			particleSystem.Play();
		}

		public void Stop()
		{
			particleSystem.Stop();
		}
	}
}
