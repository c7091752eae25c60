using System;
using UnityEngine;

/// <summary>
/// 用于控制别的地方同一时间、同一帧调用多次的情况。
/// 例如：佣兵处开始倒数计时的这段时间内，锁按钮就应该不能再点击了。
///       走走停停的时候方向容易抖动，抖动时不应该再重新验证寻路方向。
///
/// 使用Demo:
///        private TimeInterval mTimeInterval = new TimeInterval();
///        mTimeInterval.StartTime();
///
///        if (!mTimeInterval.IsUpdateTime(500))
///			return;
/// </summary>
public class TimeInterval
{
    // 开始计时的时间（通过这个上次计时的结果，来判断本次的情况）
    private long mStartTime;

    // 第一次开始计时的时间
    private long mOrgTime;

    /// <summary>
    /// 初始化
    /// </summary>
    public TimeInterval()
    {

    }

    /// <summary>
    /// 记录开始时间
    /// </summary>
    public void StartTime()
    {
        // DateTime ticks are 100 ns, so dividing by 10000 gives milliseconds. Before StartTime is
        // called, both times are 0, so the first IsUpdateTime returns true.
        mStartTime = System.DateTime.UtcNow.Ticks;
        mOrgTime = mStartTime;
    }

    /// <summary>
    /// 到了某个时间间隔就重新记录时间
    /// </summary>
    /// <param name="interval_time">时间间隔</param>
    public bool IsUpdateTime(int interval_time)
    {
        long newTime = System.DateTime.UtcNow.Ticks;

        // On success the start time moves to now, so the next interval is measured from this call;
        // e.g. with 500 ms, calls at 0, 300 and 600 ms return true, false and true.
        if ((newTime - mStartTime) / 10000L >= interval_time)
        {
            mStartTime = newTime;
            return true;
        }

        return false;
    }

    /// <summary>
    /// 重新计时
    /// </summary>
    public void ResetTime()
    {
        // Leaves mOrgTime unchanged, so GetTime still counts from StartTime.
        mStartTime = System.DateTime.UtcNow.Ticks;
    }

    /// <summary>
    /// 获取开始计时以来的时间
    /// </summary>
    /// <returns></returns>
    public int GetTime()
    {
        long newTime = System.DateTime.UtcNow.Ticks;
        // The cast to int overflows after about 24.8 days of elapsed time.
        return (int)((newTime - mOrgTime) / 10000L);
    }
}
