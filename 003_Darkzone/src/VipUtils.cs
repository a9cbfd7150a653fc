using BelsaNex.ClientUnity.Config.Server;

/// <summary>
/// The daily VIP points, as the server's config gives them: a base amount, a bonus for each day of
/// the streak, and a cap on the day's total.
/// </summary>
public static class VipUtils
{
	public static int GetDailyVipPointsBase()
	{
		ServerConfig serverConfig = GameSession.GetCurrentServerConfig();
		return serverConfig != null ? serverConfig.GetInteger("vip_daily_points_base", 10) : 10;
	}

	public static int GetDailyVipPointsBonus()
	{
		ServerConfig serverConfig = GameSession.GetCurrentServerConfig();
		return serverConfig != null ? serverConfig.GetInteger("vip_daily_points_bonus", 5) : 5;
	}

	public static int GetDailyVipPointsCap()
	{
		ServerConfig serverConfig = GameSession.GetCurrentServerConfig();
		return serverConfig != null ? serverConfig.GetInteger("vip_daily_points_cap", 50) : 50;
	}
}
