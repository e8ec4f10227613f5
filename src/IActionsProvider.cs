/*
 * Produces a sequence of executable actions on each CreateActions call.
 */
using System.Collections.Generic;

public interface IActionsProvider
{
    IEnumerable<IExecutable> CreateActions();   
}
