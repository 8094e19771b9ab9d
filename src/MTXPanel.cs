/// <summary>
/// Names two panels; CashPanel is the zero value and therefore the default.
/// </summary>
public enum MTXPanel
{
	CashPanel,
	DollarsPanel
}
