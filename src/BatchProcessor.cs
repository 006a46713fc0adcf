/*
 * Runs an action on every item of a list with a set of background threads that share one counter;
 * the first overload uses one thread per processor. Background threads don't keep the process
 * alive. When the caller asks to wait, it joins every thread and then rethrows an exception one of
 * them caught.
 */
using System;
using System.Collections.Generic;
using System.Threading;

/// <summary>
/// Runs an action over a list of items on worker threads.
/// </summary>
public class BatchProcessor<T> : IBatchProcessor<T>
{
    public void Process(List<T> itemsToProcess, Action<T> action, bool waitUntilAllThreadsFinishh)
    {
        Process(Environment.ProcessorCount, itemsToProcess, action, waitUntilAllThreadsFinishh);
    }

    /// <summary>
    /// Each thread takes the next item not yet taken until none is left.
    /// </summary>
    public void Process(int numberOfThreads, List<T> itemsToProcess, Action<T> action, bool waitUntilAllThreadsFinish)
    {
        // Starts at -1 so the first Interlocked.Increment hands out index 0; each index goes to
        // exactly one thread.
        int next = -1;
        Exception error = null;
        // Never more threads than items and at least one: an empty list or a count of zero gives
        // one thread, which finds no index and ends.
        Thread[] threads = new Thread[Math.Max(1, Math.Min(numberOfThreads, itemsToProcess.Count))];
        for (int i = 0; i < threads.Length; i++) {
            threads[i] = new Thread(() => {
                try {
                    for (int index = Interlocked.Increment(ref next); index < itemsToProcess.Count; index = Interlocked.Increment(ref next)) {
                        action(itemsToProcess[index]);
                    }
                }
                catch (Exception e) {
                    // A thread that throws stops taking items while the others go on; if several
                    // throw, the exception stored last is kept.
                    error = e;
                }
            });
            threads[i].IsBackground = true;
            threads[i].Start();
        }
        // Without waiting the method returns at once, and a caught exception is never rethrown.
        if (waitUntilAllThreadsFinish) {
            for (int i = 0; i < threads.Length; i++) {
                threads[i].Join();
            }
            if (error != null) {
                throw error;
            }
        }
    }
}
