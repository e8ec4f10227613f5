/*
 * Asynchronous battle preparation actions: healing or reanimating a soldier by id, setting or
 * resetting the air strike, and refilling the air strike, reanimations and healings.
 */
using System;
using Dranera.Unity.Common.Core;


public interface IBattlePreparationComponent
{
    IAsyncOperation<EventArgs> HealSoldier(int soldierId);

    IAsyncOperation<EventArgs> ReanimateSoldier(int soldierId);

    IAsyncOperation<EventArgs> SetAirStrike(int targetSoldierId);

    IAsyncOperation<EventArgs> ResetAirStrike();

    IAsyncOperation<EventArgs> RefillAirStrike();

    IAsyncOperation<EventArgs> RefillReanimations();

    IAsyncOperation<EventArgs> RefillHealings();
}
