/// <summary>
/// Enumerates entity classes, with None as default and All as the last member.
/// </summary>
public enum EntityClass
{
	None,
	Restaurant,
	Resident,
	Services,
	Business,
	All
}
