/*
 * Contract for applying an action to every item in a list, optionally using a given thread count,
 * and optionally waiting for all threads to finish.
 */
using System;
using System.Collections.Generic;

public interface IBatchProcessor<T>
{
	void Process(List<T> itemsToProcess, Action<T> action, bool waitUntilAllThreadsFinishh);

	void Process(int numberOfThreads, List<T> itemsToProcess, Action<T> action, bool waitUntilAllThreadsFinish);
}
