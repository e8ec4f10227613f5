/*
 * Events raised when an attack begins and while it is in progress.
 */
using System;

public interface IAttackEvents
{
    event Action StartAttacking;

    event Action Attacking;
}
