/*
 * NoImage is -1; the wallpaper slots then run from 0 to 5.
 */
namespace Kies.Interface.Multimedia
{
	public enum MyImage
	{
		NoImage = -1,
		WallPaper_NoSet,
		WallPaper_Idle,
		WallPaper_PowerOn,
		WallPaper_PowerOff,
		WallPaper_CallIn,
		WallPaper_CallOut
	}
}
