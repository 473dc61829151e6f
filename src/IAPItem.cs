/// <summary>
/// In-app purchase items: the packs count up from 0, and UnlimitedDash is 50.
/// </summary>
public enum IAPItem
{
	SCPack01 = 0,
	SCPack02,
	SCPack03,
	SCPack04,

	UnlimitedDash = 50
}
