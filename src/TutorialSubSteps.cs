/// <summary>
/// Tutorial steps that complete by a sub-step named here rather than by number: step 41 opens the
/// town hall's rewards, and a prize draw completes it.
/// </summary>
public static class TutorialSubSteps
{
	public const int PrizeDraw = 41;
}
