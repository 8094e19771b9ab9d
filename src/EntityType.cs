/// <summary>
/// Enumerates entity types; None, the first member, is the default value.
/// </summary>
public enum EntityType
{
	None,
	Building,
	Person,
	Vehicle,
	Stats,
	Background,
	Mayor
};
