/*
 * A timer that also reports its progress and the price to complete it.
 */
using System;
using Dranera.PocketTroopers.Common;


public interface ICompletableTimer : ITimer
{
    float Progress { get; }
    Price PriceToComplete { get; }
}
