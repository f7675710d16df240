/*
 * Maps PlatformType values to store codes and display names through a table indexed by the enum's
 * integer value, and parses a code back to the enum.
 */
using System;

internal static class PlatformExtension
{
    static int mIndexPlatformCode=0;
    static int mIndexPlatformName=1;
    /// <summary>
    /// Row order must match PlatformType, since row i serves enum value i; column 0 holds the code
    /// and column 1 the name.
    /// </summary>
    static string[,] platformArray = new string[,]{
        {"undefine","未知"}, {"pf_google","谷歌应用商店"}, {"pf_baidu","百度应用"}, {"pf_91_game","91手机助手"}, {"pf_android_mk","谷歌应用商店"}, {"pf_qihoo_360","360手机助手"}, {"pf_tencent","腾讯手机助手"},
		{"pf_china_mm","中国移动MM"},{"pf_mmy","木蚂蚁"},{"pf_anzhi","安智市场"},{"pf_yingyh","应用汇"},{"pf_jifeng","机锋"},{"pf_meizu","魅族"},
		{"pf_dangle","当乐"},{"pf_pp","pp助手"},{"pf_vivo","OPPO"},{"pf_oppo","OPPO"},{"pf_yiyh","易用汇"}};

    public static string NormalizePlatform(this PlatformType platform)
    {
		int enumVaule=(int)platform;
		return platformArray[enumVaule,mIndexPlatformCode];
    }

	public static string NomalizePlatformName(this PlatformType platform){
		int enumVaule=(int)platform;
		return platformArray[enumVaule,mIndexPlatformName];
	}

	public static int NomalizePlatformId(this PlatformType platform){
		return (int)platform;
	}

    public static PlatformType ParsePlatformTypeFromName(string name)
	{
		int length=platformArray.GetLength(0);
		for(int i=0;i<length;i++){
			if(platformArray[i,0].Equals(name)){
				return  (PlatformType)i;
			}
		}
		// Matching is exact and case-sensitive; an unknown name falls back to PLATFORM_UNDEFINE.
		return PlatformType.PLATFORM_UNDEFINE;
	}
}
