using System;

/// <summary>
/// The player's new balances of gold (real money) and cash (virtual money).
/// </summary>
public sealed class MoneyEventArgs : EventArgs
{
    public MoneyEventArgs(int realMoneyBalance, int virtualMoneyBalance)
    {
        RealMoneyBalance = realMoneyBalance;
        VirtualMoneyBalance = virtualMoneyBalance;
    }

    public int RealMoneyBalance { get; private set; }

    public int VirtualMoneyBalance { get; private set; }
}
