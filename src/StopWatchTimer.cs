/*
 * Measures elapsed time from a start mark built from the clock's day, hour, minute and second.
 * Stop freezes the reading and Reset restarts it.
 */
using System;

//ストップウォッチ機能
public class StopWatchTimer
{
	private TimeSpan startTime = new TimeSpan(0);
	private TimeSpan? stoppedElapsed = null;
	
	// 取得：経過時間を返す
	public TimeSpan GetElapsed()
	{
		if (stoppedElapsed.HasValue)
		{
			return stoppedElapsed.Value;
		}
		var nowTime = new TimeSpan(DateTime.Now.Day, DateTime.Now.Hour, DateTime.Now.Minute, DateTime.Now.Second);
		return nowTime - startTime;
	}
	
	//開始
	public void Start()
	{
		stoppedElapsed = null;
		startTime = new TimeSpan(DateTime.Now.Day, DateTime.Now.Hour, DateTime.Now.Minute, DateTime.Now.Second);
	}

	//再開
	public void Reset()
	{
		Start();
	}
	
	//停止
	public void Stop()
	{
		// Freezes the reading taken just before the start mark is zeroed.
		stoppedElapsed = GetElapsed();
		startTime = new TimeSpan(0);
	}
}
