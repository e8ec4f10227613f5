/*
 * Something that can be acquired, with a check first and events for start, success and failure.
 */
using System;

public interface IProductAcquiring
{
    event Action<IProductAcquiring> AcquiringStarted;

    event Action<IProductAcquiring> AcquireSucceeded;

    event Action<IProductAcquiring> AcquireFailed;

    bool CanAcquire();

    void Acquire();
}
