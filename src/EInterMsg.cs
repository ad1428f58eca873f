/// <summary>
/// Interface string ids. The IM_ ids are the numbers in their names. CashBuy is the cash name,
/// string 5, as the other cash prompts use. Push_Header01 and Push_Info01 each start a run of
/// EPush.END_OPTION ids.
/// </summary>
public class EInterMsg
{
	public const int AllianceName = 0;
	public const int AllianceTag = 1;
	public const int CashBuy = 5;
	public const int Coupon = 2;
	public const int CouponDesc = 3;
	public const int CouponInputTextDesc = 4;
	public const int Create = 6;
	public const int CreateGuild = 7;
	public const int EMERGENCY = 8;
	public const int GarrisonR = 9;
	public const int GarrisonS = 10;
	public const int Notice = 11;
	public const int Push_Header01 = 12;
	public const int Push_Info01 = 15;
	public const int Push_Setting = 18;
	public const int Send = 19;
	public const int TroopSetting = 20;
	public const int IM_264 = 264;
	public const int IM_341 = 341;
	public const int IM_383 = 383;
	public const int IM_397 = 397;
	public const int IM_570 = 570;
	public const int IM_644 = 644;
	public const int IM_645 = 645;
	public const int IM_651 = 651;
	public const int IM_873 = 873;
	public const int IM_874 = 874;
	public const int IM_879 = 879;
};
