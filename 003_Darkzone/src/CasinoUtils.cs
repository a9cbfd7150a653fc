/*
 * Prices and checks casino spins in casino chips. The costs come from the server config keys
 * spin_cost and high_spin_cost, falling back to 5000 and 50000 when no config is loaded. CanSpin
 * only checks and TakeChips only deducts, and neither calls the other.
 */
using MeltaTro.Data;

public static class CasinoUtils
{
	/// <summary>
	/// Always subtracts the full cost and does not consult HasFreeSpin.
	/// </summary>
	public static void TakeChips( Player player, bool highSpin )
	{
		int cost = highSpin ? GetHighSpinCost() : GetSpinCost();
		string key = EnumUtils.GetCurrencyKey( CurrencyType.CasinoChips );

		player.CurrencySet.Subtract( key, cost );
	}

	public static int GetSpinCost()
	{
		BelsaNex.ClientUnity.Config.Server.ServerConfig serverConfig = GameSession.GetCurrentServerConfig();
		if( serverConfig != null )
		{
			return serverConfig.GetInteger( "spin_cost", 5000 );
		}
		return 5000;
	}

	public static int GetHighSpinCost()
	{
		BelsaNex.ClientUnity.Config.Server.ServerConfig serverConfig = GameSession.GetCurrentServerConfig();
		if( serverConfig != null )
		{
			return serverConfig.GetInteger( "high_spin_cost", 50000 );
		}
		return 50000;
	}

	public static SpinValidationResult CanSpin( Player player, bool highSpin )
	{
		if( highSpin && !player.HighSpinEnabled ) {
			return SpinValidationResult.HighSpinNotEnabled;
		}

		// A free spin applies only to the normal spin and bypasses the chip balance check.
		if( !highSpin && player.HasFreeSpin() )
			return SpinValidationResult.Valid;

		int cost = highSpin ? GetHighSpinCost() : GetSpinCost();
		string key = EnumUtils.GetCurrencyKey( CurrencyType.CasinoChips );

		if( !player.CurrencySet.CanSubtract( key, cost ) ) {
			// Plays an insufficient-funds voice effect as a side effect of a failed check.
			SoundManager.instance.PlayCostInsufficientVoiceFX(CurrencyType.CasinoChips);
			return SpinValidationResult.NotEnoughChips;
		}

		return SpinValidationResult.Valid;
	}
}
