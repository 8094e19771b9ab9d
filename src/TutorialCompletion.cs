/// <summary>
/// Enumerates tutorial completion kinds; None is the zero value and default.
/// </summary>
public enum TutorialCompletion
{
	None,
	SubStep,
	TimeToCheck,
	AmountOfDollars
};
