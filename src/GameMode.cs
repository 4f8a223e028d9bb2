/// <summary>
/// Play mode; its integer value suffixes PlayerPrefs high-score and tutorial keys.
/// </summary>
public enum GameMode {
	Normal = 0,
	Speed = 1,
	Survival = 2,
}
