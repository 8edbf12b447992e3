/// <summary>
/// Kinds of floating text spawned by EventTextManager.
/// </summary>
public enum EventTextType
{
	DAMAGE,
	DAMAGE_ABILITY,
	LEVEL_UP,
	SCORE_GAIN,
	BLOCK,
}
