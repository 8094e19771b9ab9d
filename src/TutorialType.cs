/// <summary>
/// Enumerates tutorial types, mostly dialogue variants; None is the zero default.
/// </summary>
public enum TutorialType
{
	None,
	DialogueMed,
	DialogueLow,
	DialogueSmallLow,
	CashDialogue
}
