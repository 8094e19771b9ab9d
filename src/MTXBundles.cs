/// <summary>
/// Enumerates bundle identifiers; DoubleStreetID is first, so it is the zero default.
/// </summary>
public enum MTXBundles
{
	DoubleStreetID,
	DoubleDollarsID,
	SmallDollarsID,
	MedDollarsID,
	LargeDollarsID,
	SmallCashID,
	MedCashID,
	LargeCashID,
	HugeCashID
};
