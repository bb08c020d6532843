/*
 * Wraps another stream to cap the average rate of reads and writes, and passes every other member
 * to it unchanged. Read and Write hand the requested count to Throttle before delegating. Throttle
 * adds that count to byteCount and sleeps when the bytes per second since windowStart exceed
 * BandwidthLimit. ResetWindow starts a fresh measuring window, but only when the current one is
 * more than a second old. A limit of 0 turns throttling off.
 */
using System;
using System.IO;
using System.Threading;

public class RequestStreamWrapper : Stream
{
    private Stream baseStream;

    /// <summary>
    /// Bytes per second; 0 means unlimited, and the constructor rejects negative values.
    /// </summary>
    private long maximumBytesPerSecond;

    /// <summary>
    /// Bytes requested since windowStart.
    /// </summary>
    private long byteCount;

    private long windowStart;

    protected static long CurrentTicks
    {
        get
        {
            // Environment.TickCount counts milliseconds since system start and wraps around after
            // about 24.9 days; elapsed times are differences of these ticks.
            return (long)Environment.TickCount;
        }
    }

    public long BandwidthLimit
    {
        get
        {
            return this.maximumBytesPerSecond;
        }
        set
        {
            // Changing the limit starts a new window only if the current one is older than a
            // second.
            if (this.BandwidthLimit != value)
            {
                this.maximumBytesPerSecond = value;
                this.ResetWindow();
            }
        }
    }

    public RequestStreamWrapper(Stream baseStream) : this(baseStream, 0L)
    {
    }

    public RequestStreamWrapper(Stream baseStream, long maximumBytesPerSecond)
    {
        if (baseStream == null)
        {
            throw new ArgumentNullException("baseStream");
        }
        if (maximumBytesPerSecond < 0L)
        {
            throw new ArgumentOutOfRangeException("maximumBytesPerSecond", maximumBytesPerSecond, "maximumBytesPerSecond must be greater than or equal to 0 (zero).");
        }
        this.baseStream = baseStream;
        this.maximumBytesPerSecond = maximumBytesPerSecond;
        this.byteCount = 0L;
        this.windowStart = RequestStreamWrapper.CurrentTicks;
    }

    public override bool CanRead
    {
        get
        {
            return this.baseStream.CanRead;
        }
    }

    public override bool CanSeek
    {
        get
        {
            return this.baseStream.CanSeek;
        }
    }

    public override bool CanWrite
    {
        get
        {
            return this.baseStream.CanWrite;
        }
    }

    public override long Length
    {
        get
        {
            return this.baseStream.Length;
        }
    }

    public override long Position
    {
        get
        {
            return this.baseStream.Position;
        }
        set
        {
            this.baseStream.Position = value;
        }
    }

    public override void Flush()
    {
        this.baseStream.Flush();
    }

    public override int Read(byte[] buffer, int offset, int count)
    {
        // Throttles on the requested count, before the read happens, not on the number of bytes
        // the read actually returns.
        this.Throttle(count);
        return this.baseStream.Read(buffer, offset, count);
    }

    public override long Seek(long offset, SeekOrigin origin)
    {
        return this.baseStream.Seek(offset, origin);
    }

    public override void SetLength(long value)
    {
        this.baseStream.SetLength(value);
    }

    public override void Write(byte[] buffer, int offset, int count)
    {
        this.Throttle(count);
        this.baseStream.Write(buffer, offset, count);
    }

    public override string ToString()
    {
        return this.baseStream.ToString();
    }

    protected void Throttle(int bufferSize)
    {
        if (this.maximumBytesPerSecond <= 0L)
        {
            return;
        }
        if (bufferSize <= 0)
        {
            return;
        }
        // The bytes are counted even when the method returns early below.
        this.byteCount += (long)bufferSize;
        long elapsed = RequestStreamWrapper.CurrentTicks - this.windowStart;
        // Within the first millisecond of a window no rate can be computed, so the call does not
        // sleep.
        if (elapsed <= 0L)
        {
            return;
        }
        long rate = this.byteCount * 1000L / elapsed;
        if (rate <= this.maximumBytesPerSecond)
        {
            return;
        }
        // How long the counted bytes should take at the limit. Example: limit 100000, byteCount
        // 300000 after 2000 ms gives a rate of 150000 and a wakeTime of 3000, so the call sleeps
        // 1000 ms.
        long wakeTime = this.byteCount * 1000L / this.maximumBytesPerSecond;
        int sleepTime = (int)(wakeTime - elapsed);
        // Waits of 1 ms or less are skipped.
        if (sleepTime > 1)
        {
            try
            {
                Thread.Sleep(sleepTime);
            }
            catch (ThreadAbortException)
            {
            }
            // After such a sleep the window is usually over a second old, so the count restarts.
            this.ResetWindow();
        }
    }

    protected void ResetWindow()
    {
        // Windows of a second or less keep their count, so short bursts stay averaged with earlier
        // traffic.
        long elapsed = RequestStreamWrapper.CurrentTicks - this.windowStart;
        if (elapsed > 1000L)
        {
            this.byteCount = 0L;
            this.windowStart = RequestStreamWrapper.CurrentTicks;
        }
    }
}
