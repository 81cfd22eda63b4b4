/*
 * Plays every ParticleSystem and Animation under this object, inactive children included, either
 * once or looping. Start plays them once, and the two context-menu commands rerun either mode from
 * the editor.
 */
using UnityEngine;

public class ParticleAndAnimation : MonoBehaviour
{
	private void Start()
	{
		PlayOnce();
	}

	[ContextMenu("Play Loop")]
	public void PlayLoop()
	{
		// Passing true also collects components on inactive child objects.
		var particleSystems = GetComponentsInChildren<ParticleSystem>(true);
		foreach (var particleSystem in particleSystems)
		{
			particleSystem.loop = true;
			particleSystem.Play();
		}
		
		var animations = GetComponentsInChildren<Animation>(true);
		foreach (var animation in animations)
		{
			animation.wrapMode = WrapMode.Loop;
			animation.Play();
		}
	}
	
	[ContextMenu("Play Once")]
	public void PlayOnce()
	{
		var particleSystems = GetComponentsInChildren<ParticleSystem>(true);
		foreach (var particleSystem in particleSystems)
		{
			particleSystem.loop = false;
			particleSystem.Play();
		}
		
		var animations = GetComponentsInChildren<Animation>(true);
		foreach (var animation in animations)
		{
			// WrapMode.Once makes each animation stop after a single pass.
			animation.wrapMode = WrapMode.Once;
			animation.Play();
		}
	}
}
