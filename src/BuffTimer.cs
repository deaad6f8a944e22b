/*
 * Two countdown timers for buffs, both advanced by Tick and saved by Write/Read after the base
 * class fields. BuffTimerDuration counts seconds: each Tick adds the frame delta to the elapsed
 * time and stops at the maximum. BuffTimerScheduled counts world-time ticks. It keeps the world
 * time it started at and the latest world time Tick was given, and derives every other value from
 * the gap between them.
 */
using System;
using System.IO;
using UnityEngine;

// BuffTimerDuration
public class BuffTimerDuration : BuffTimer
{
    /// <summary>
    /// Seconds counted so far; Tick never raises it above m_maxTime.
    /// </summary>
    private float m_elapsedTime;
    private float m_maxTime;

    public BuffTimerDuration()
    {
    }

    public BuffTimerDuration(float duration)
        : this(0, duration)
    {
    }

    public BuffTimerDuration(float time, float duration)
        : base(BuffTimerClassId.Duration)
    {
        m_elapsedTime = time;
        m_maxTime     = duration;
    }

    // Methods
    public override void Reset()
    {
        m_elapsedTime = 0;
    }


    // Properties
    public override bool Expired
    {
        get { return m_elapsedTime >= m_maxTime; }
    }

    public override float TimeFraction
    {
        get
        {
            // A zero or negative duration reads as fully spent. Example: max 10, elapsed 4 gives
            // 0.4.
            if (m_maxTime > 0)
                return m_elapsedTime/m_maxTime;

            return 1;
        }
    }

    // Properties
    public float TimeLeft
    {
        get { return m_maxTime - m_elapsedTime; }
    }

    public float Elapsed
    {
        get { return m_elapsedTime; }
    }

    public float Duration
    {
        get { return m_maxTime; }
    }

    public void Extend(float time)
    {
        m_maxTime += time;
    }

    public override void Tick(float dt, ulong worldTime)
    {
        m_elapsedTime += dt;
        if (m_elapsedTime > m_maxTime)
            m_elapsedTime = m_maxTime;
    }

    public override void Write(BinaryWriter stream)
    {
        base.Write(stream);
        stream.Write(m_elapsedTime);
        stream.Write(m_maxTime);
    }

    public override void Read(BinaryReader stream, int version)
    {
        base.Read(stream, version);
        m_elapsedTime = stream.ReadSingle();
        m_maxTime = stream.ReadSingle();
    }
}

// BuffTimerScheduled
public class BuffTimerScheduled : BuffTimer
{
    private int m_durationTicks;
    /// <summary>
    /// Despite its name, holds the world time at which the timer started or was last Reset.
    /// </summary>
    private ulong m_timeElapsed;
    /// <summary>
    /// Latest world time passed to Tick; the timer ends at m_timeElapsed plus m_durationTicks.
    /// </summary>
    private ulong m_timeMax;

    public BuffTimerScheduled()
    {
    }

    public BuffTimerScheduled(ulong currentWorldTime, int duration)
        : base(BuffTimerClassId.Scheduled)
    {
        m_timeElapsed = currentWorldTime;
        m_timeMax = currentWorldTime;
        m_durationTicks = duration;
    }

    // Methods
    public override void Reset()
    {
        m_timeElapsed = m_timeMax;
    }


    // Properties
    public override bool Expired
    {
        get { return m_timeMax >= m_timeElapsed + (ulong)m_durationTicks; }
    }

    public override float TimeFraction
    {
        get
        {
            if (m_durationTicks <= 0)
                return 1;

            // Example: start 100, duration 50, current 125 gives 0.5. The value is not clamped and
            // keeps rising after expiry.
            return (float)(m_timeMax - m_timeElapsed)/m_durationTicks;
        }
    }

    // Properties
    public int TimeLeft
    {
        // Once the current time passes the end, the unsigned difference wraps and the cast to long
        // turns it back into a small negative, which Max clamps to 0. Example: start 100, duration
        // 50, current 170 yields 0.
        get { return (int)Math.Max(0, (long)(m_timeElapsed + (ulong)m_durationTicks - m_timeMax)); }
    }

    public int Elapsed
    {
        get { return Math.Min(m_durationTicks, (int)(m_timeMax - m_timeElapsed)); }
    }

    public int Duration
    {
        get { return m_durationTicks; }
    }

    public void Extend(int time)
    {
        m_durationTicks += time;
    }

    /// <summary>
    /// Ignores dt because progress comes only from the world clock, so any gap between Tick calls
    /// still counts in full.
    /// </summary>
    public override void Tick(float dt, ulong worldTime)
    {
        m_timeMax = worldTime;
    }

    public override void Write(BinaryWriter stream)
    {
        base.Write(stream);
        stream.Write(m_timeElapsed);
        stream.Write(m_timeMax);
        stream.Write(m_durationTicks);
    }

    public override void Read(BinaryReader stream, int version)
    {
        base.Read(stream, version);
        m_timeElapsed = stream.ReadUInt64();
        m_timeMax = stream.ReadUInt64();
        m_durationTicks = stream.ReadInt32();
    }
}
