/// <summary>
/// Enumerates bonus kinds; None, the first member, is the default value.
/// </summary>
public enum BonusType
{
	None,
	StatBonus,
	BuildingBonus,
	BonusStreetValue,
	Happiness,
	BonusFlags,
	TapBonus,
	PerSecBonus,
	DoubleNextBuilding,
	IncreaseChance,
	ReduceCostType,
	AddCash,
	IncreaseMax,
	ReduceCostClass
};
