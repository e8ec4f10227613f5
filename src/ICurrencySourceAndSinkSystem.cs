/// <summary>
/// Logs coins spent and coins earned, each with a reason and an amount.
/// </summary>
public interface ICurrencySourceAndSinkSystem
{
	void LogCoinsSink(AnalyticLogger.CoinsSpentReason spentReason, int amount);

	void LogCoinsSource(AnalyticLogger.CoinsIncomeType coinsIncomeReason, int amount);
}
