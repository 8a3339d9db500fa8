/*
 * Lists the sound types passed to SoundManager.PlaySoundType, grouped by kind with blank lines.
 */
using UnityEngine;

/// <summary>
/// Members take values counting up from zero in declaration order, so inserting or reordering one
/// shifts the numbers stored for all later members.
/// </summary>
public enum ClickerSound {
	selection,
	close,
	toggle,
	levelUpSmall,
	humanConvert,
	
	wheelBigWin,
	wheelSpin,
	
	critterKill,
	critterKillVox,
	
	buyUpgrade,
	buyBunker,
	
	storePurchase,
	nufPopup,
	celebration,
	roomUpgrade,
	redButtonCoverOpen,
	redButton,
	
	siren,
	alarm,
	nuke,
	tsunami,
	volcano,
	meteor,
	ufo,
	locusts,
	monkeyDoomsday,
	zombies,
	
	workshop,
	power,
	water,
	food,
	kitchen,
	science,
	training,
	housing,
	hobbies,
	fun,
	
	silverUpgrade,
	goldUpgrade,
	platinumUpgrade,
	
	robotApocalypse,
	droneExplode,
	droneFlying,
	dronePopup,
	wheelSpinCrazy,
}
