using System;
using System.Collections.Generic;

/// <summary>
/// Runs an action over a list of items on worker threads.
/// </summary>
public class BatchProcessor<T> : IBatchProcessor<T>
{
    public void Process(List<T> itemsToProcess, Action<T> action, bool waitUntilAllThreadsFinishh) { throw new NotImplementedException(); }

    public void Process(int numberOfThreads, List<T> itemsToProcess, Action<T> action, bool waitUntilAllThreadsFinish) { throw new NotImplementedException(); }
}
