using UnityEngine;
using MelriLor.Core;

/// <summary>
/// The wheel: each spin lands on one of its zones, drawn by weight.
/// </summary>
public class PressureGauge : MonoBehaviour
{
	[System.Serializable]
	public class Zone
	{
		public int Multiplier;
		public float Weight;
	}

	public Zone[] Zones = new Zone[0];

	/// <summary>
	/// Optional; gets the "spin" trigger on a spin and "reset" when the wheel is readied.
	/// </summary>
	public Animator Animator;

	/// <summary>
	/// The zone of the last spin; null until a spin and again once the wheel is readied.
	/// </summary>
	public Zone ChosenZone { get; private set; }

	public void StartAnimation()
	{
		ProportionChance<Zone> chance = new ProportionChance<Zone>();
		for (int i = 0; i < Zones.Length; i++)
		{
			chance.Add(Zones[i], Zones[i].Weight);
		}
		ChosenZone = chance.GetRandom(null);

		if (Animator != null)
		{
			Animator.SetTrigger("spin");
		}
	}

	public void SetWheelType()
	{
		ChosenZone = null;

		if (Animator != null)
		{
			Animator.SetTrigger("reset");
		}
	}
}
