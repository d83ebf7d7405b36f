/*
 * Runs path requests on a fixed pool of six background threads, each with its own Pathfinder.
 * Callers queue GamePath objects with RequestPath. WaitForThread blocks until every worker has
 * finished its batch, then deals the queued paths round-robin into per-worker lists and wakes the
 * workers. Countdown is the barrier: it starts at the worker count, each worker signals once per
 * batch, and WaitForThread restores the count. Reset must run first, since it builds the grids,
 * handles and threads.
 */
using System;
using System.Threading;
using System.Collections.Generic;
using UnityEngine;

public class Countdown
{
	int _value;
	object _locker = new object();

	public Countdown()
	{
	}

	public Countdown(int initialCount)
	{
		_value = initialCount;
	}

	public void Signal()
	{
		AddCount(-1);
	}

	/// <summary>
	/// Any caller blocked in Wait is woken once the count reaches zero or below.
	/// </summary>
	public void AddCount(int amount)
	{
		lock (_locker)
		{
			_value += amount;
			if (_value <= 0)
			{
				Monitor.PulseAll(_locker);
			}
		}
	}

	public void Wait()
	{
		lock (_locker)
		{
			// Loops because the count may have been raised again by the time a woken waiter
			// reacquires the lock.
			while (_value > 0)
			{
				Monitor.Wait(_locker);
			}
		}
	}
}

public class GamePath
{
	public enum PathType
	{
		VillagerPath,
		MilitaryPathPostBlock,
		OgrePathPostBlock,
		BoatPathPostBlock
	}

	public enum Status
	{
		Uninitialized,
		Finding,
		Complete
	}

	public int teamId;
	public List<Vector3> result = new List<Vector3>();

	public Vector3 start;
	public Vector3 end;
	public Status status = Status.Uninitialized;
	public PathType pathType = PathType.VillagerPath;

	/// <summary>
	/// Copies the finished points into the caller's list, then clears result and returns the path
	/// to Uninitialized so it can be requested again; returns false while not Complete.
	/// </summary>
	public bool TryConsume(ref List<Vector3> pathOut)
	{
		if (status == Status.Complete)
		{
			pathOut.Clear();
			for (int i = 0; i < result.Count; i++)
			{
				pathOut.Add(result[i]);
			}
			result.Clear();
			status = Status.Uninitialized;
			return true;
		}
		return false;
	}

	public void Reset()
	{
		result.Clear();
		status = Status.Uninitialized;
	}
}

public class ThreadedPathing
{
	static int numWorkerThreads = 6;

	ArrayExt<GamePath> requestedPaths = new ArrayExt<GamePath>(1000);

	Pathfinder[] pather;
	volatile bool shutdown;
	ArrayExt<GamePath>[] pathsToCalculate;
	Thread[] workerThreads;
	AutoResetEvent[] workerWaitHandle;  // for notifying threads to run
	Countdown mainWaitHandle = new Countdown();

	
	public bool RequestPath(GamePath newPath)
	{
		// A path already Finding is refused so it cannot be queued twice.
		if (newPath.status != GamePath.Status.Finding)
		{
			newPath.status = GamePath.Status.Finding;
			requestedPaths.Add(newPath);
			return true;
		}
		return false;
	}

	void CalculatePaths(System.Object data)
	{
		int workerIdx = (int)data;

		// Pre-setting its own handle makes the first WaitOne pass at once, so each worker runs an
		// empty batch and signals, which lets the first WaitForThread's Wait return.
		workerWaitHandle[workerIdx].Set(); // do our first run immediatly

		while (!shutdown)
		{
			workerWaitHandle[workerIdx].WaitOne();

			for (int i = 0; i < pathsToCalculate[workerIdx].Count; i++)
			{
				try
				{
					var path = pathsToCalculate[workerIdx].data[i];
					Vector3 start = path.start;
					Vector3 end = path.end;
					// The main thread may move start or end during the search; the loop repeats
					// until the endpoints it used still match the path's current ones.
					do
					{
						start = path.start;
						end = path.end;
						switch (path.pathType)
						{
							case GamePath.PathType.VillagerPath:
								pather[workerIdx].FindPath(start, false, end, false, ref path.result, World.GetBlocksFootPath, World.GetBlocksFootPath, World.GetFootPathCost, path.teamId, true, false, false);
								break;
							case GamePath.PathType.MilitaryPathPostBlock:
								// A point counts as on a bridge when its cell's upper grid is
								// open, the point is above 0.1, and the cell's height position is
								// above zero.
								bool startOnBridge = false;
								Cell sCell = World.inst.GetCellDataClamped(start);
								if (!sCell.isUpperGridBlocked && start.y > 0.1f)
								{
									if (World.GetCellHeightPos(sCell).y > 0)
									{
										startOnBridge = true;
									}
								}
								bool endOnBridge = false;
								Cell eCell = World.inst.GetCellDataClamped(end);
								if (!eCell.isUpperGridBlocked && end.y > 0.1f)
								{
									if (World.GetCellHeightPos(eCell).y > 0)
									{
										endOnBridge = true;
									}
								}
								pather[workerIdx].FindPath(start, startOnBridge, end, endOnBridge, ref path.result, World.NoBlock, World.GetBlocksFootPathForArmies, World.GetMilitaryFootPathCost, path.teamId, false, true, true);
								// If no route was found and the start is not on a bridge, retries
								// once with the end's bridge flag inverted.
								if (path.result.Count <= 0 && !startOnBridge)
								{
									pather[workerIdx].FindPath(start, startOnBridge, end, !endOnBridge, ref path.result, World.NoBlock, World.GetBlocksFootPathForArmies, World.GetMilitaryFootPathCost, path.teamId, false, true, true);
								}
								break;
							case GamePath.PathType.OgrePathPostBlock:
								pather[workerIdx].FindPath(start, false, end, false, ref path.result, World.NoBlock, World.GetBlocksFootPathForOgres, World.GetOgreFootPathCost, path.teamId, false, true, false);
								break;
							case GamePath.PathType.BoatPathPostBlock:
								pather[workerIdx].FindPath(start, false, end, false, ref path.result, World.NoBlock, World.GetBlocksWaterPath, World.GetBoatPathCost, path.teamId, false, true, false);
								break;
							default:
								break;
						}
					} while(start != path.start || end != path.end);
					// Reached only if the search did not throw; on an exception the status stays
					// Finding.
					pathsToCalculate[workerIdx].data[i].status = GamePath.Status.Complete;
				}
				catch (Exception)
				{
					var x = 0;
					x++;
				}
			}

			// Signals once per batch, even an empty one, so the count drops by one per worker.
			mainWaitHandle.Signal();
		}
	}

	public void Shutdown()
	{
		if (workerThreads != null)
		{
			for (int i = 0; i < workerThreads.Length; i++)
			{
				if (workerThreads[i] != null)
				{
					// The flag is raised before waking each worker and cleared after that worker
					// exits, so the next worker is stopped the same way.
					shutdown = true;
					workerWaitHandle[i].Set(); // wake up the thread so that it can see the shutdown flag
					workerThreads[i].Join(); // threads cannot be aborted on this runtime: wait for the run to end
					shutdown = false;
				}
			}
		}
	}

	public void Reset(int width, int height)
	{
		Shutdown();

		requestedPaths.Clear();

		if (pathsToCalculate == null)
		{
			pathsToCalculate = new ArrayExt<GamePath>[numWorkerThreads];
			for (int i = 0; i < pathsToCalculate.Length; i++)
			{
				pathsToCalculate[i] = new ArrayExt<GamePath>(50);
			}
		}
		else
		{
			for (int i = 0; i < pathsToCalculate.Length; i++)
			{
				pathsToCalculate[i].Clear();
			}
		}

		if (pather == null)
		{
			pather = new Pathfinder[numWorkerThreads];
			for (int i = 0; i < pather.Length; i++)
			{
				pather[i] = new Pathfinder();
			}
		}
		for (int i = 0; i < pather.Length; i++)
		{
			pather[i].InitGrid(width, height);
		}

		// Old handles are closed only after Shutdown has joined every worker, and are then
		// replaced.
		if (workerWaitHandle != null)
		{
			for (int i = 0; i < workerWaitHandle.Length; i++)
			{
				workerWaitHandle[i].Close();
			}
		}
		if (workerWaitHandle == null)
		{
			workerWaitHandle = new AutoResetEvent[numWorkerThreads];
		}
		for (int i = 0; i < workerWaitHandle.Length; i++)
		{
			workerWaitHandle[i] = new AutoResetEvent(false);
		}
		// A fresh barrier at the worker count is brought to zero by each new worker's initial
		// empty batch.
		mainWaitHandle = new Countdown(numWorkerThreads);

		workerThreads = new Thread[numWorkerThreads];
		for (int i = 0; i < workerThreads.Length; i++)
		{
			workerThreads[i] = new Thread(new ParameterizedThreadStart(CalculatePaths)) { IsBackground = true };
			workerThreads[i].Start(i);
		}
	}

	public void WaitForThread()
	{
		if (workerThreads != null)
		{
			// wait for each thread to finish
			mainWaitHandle.Wait();
			// Re-arms the barrier before the workers are woken, so their next signals count down
			// from six.
			mainWaitHandle.AddCount(numWorkerThreads);

			for (int i = 0; i < pathsToCalculate.Length; i++)
			{
				pathsToCalculate[i].Clear();
			}

			// Round-robin dealing; for example, 8 requests give workers 0 and 1 two paths each and
			// workers 2 to 5 one each.
			int w = 0;
			for (int i = 0; i < requestedPaths.Count; i++)
			{
				pathsToCalculate[w].Add(requestedPaths.data[i]);
				w = (w + 1) % workerThreads.Length;
			}

			requestedPaths.Clear();

			// wake up workers for a new run
			for (int i = 0; i < workerWaitHandle.Length; i++)
			{
				workerWaitHandle[i].Set();
			}
		}
	}
}
