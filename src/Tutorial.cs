/// <summary>
/// Wraps one TutorialType value, set in the constructor and not changeable from outside the class.
/// </summary>
public class Tutorial
{
	public enum TutorialType
	{
		Presents2,
		EnableNotifications,
		UsePressureGauge,
		UnlockDoomsday,
		CauseDoomsday,
		DoomsdayIntro,
		UseDoomsday,
		NotEnoughHumans,
		UnlockShop,
		UnlockSpace
	}

	public Tutorial(TutorialType type)
	{
		Type = type;
	}

	public TutorialType Type { get; private set; }
}
