/*
 * Wraps another stream and delays reads and writes so that the average rate since the current
 * window began stays at or below MaxBytesPerSecond. Every other member passes straight through to
 * the base stream. Throttle adds each transfer's byte count and sleeps when the rate runs ahead.
 * ResetWindow starts a new window once the current one is more than a second old. A limit of zero
 * turns throttling off.
 */
using System;
using System.IO;
using System.Threading;


public class ThrottledStream : Stream
{

	protected static long TickCount
	{
		get {
			return Environment.TickCount;
		}
	}

	private Stream baseStream;
	private long maximumBytesPerSecond = 0;
	// maximum bytes per second that can be transferred through the base stream
	public long MaxBytesPerSecond
	{
		get {
			return maximumBytesPerSecond;
		}
		set {
			if (maximumBytesPerSecond != value)
			{
				maximumBytesPerSecond = value;
				// A changed limit clears the byte count only when the current window is already
				// over a second old.
				ResetWindow();
			}
		}
	}
	private long byteCount = 0;
	private long start = 0;


	public override bool CanRead {
		get {
			return baseStream.CanRead;
		}
	}


	public override bool CanSeek {
		get {
			return baseStream.CanSeek;
		}
	}


	public override bool CanWrite {
		get {
			return baseStream.CanWrite;
		}
	}


	public override long Length {
		get {
			return baseStream.Length;
		}
	}


	public override long Position {
		get {
			return baseStream.Position;
		}
		set {
			baseStream.Position = value;
		}
	}


	public ThrottledStream(Stream baseStream) : this(baseStream, 0) { }


	public ThrottledStream(Stream baseStream, long maximumBytesPerSecond)
	{
		if (baseStream == null)
		{
			throw new ArgumentNullException(StringTable.Get(120313));
		}

		if (maximumBytesPerSecond < 0)
		{
			throw new ArgumentOutOfRangeException(StringTable.Get(120290), maximumBytesPerSecond, StringTable.Get(119832));
		}

		this.baseStream = baseStream;
		byteCount = 0;
		start = TickCount;
		this.maximumBytesPerSecond = maximumBytesPerSecond;
	}


	public override void Flush()
	{
		baseStream.Flush();
	}


	public override int Read(byte[] buffer, int offset, int count)
	{
		// The requested count is charged before reading, so a short read still counts in full.
		Throttle(count);

		return baseStream.Read(buffer, offset, count);
	}


	public override long Seek(long offset, SeekOrigin origin)
	{
		return baseStream.Seek(offset, origin);
	}


	public override void SetLength(long value)
	{
		baseStream.SetLength(value);
	}


	public override void Write(byte[] buffer, int offset, int count)
	{
		Throttle(count);

		baseStream.Write(buffer, offset, count);
	}


	public override String ToString()
	{
		return baseStream.ToString()!;
	}



	protected void Throttle(int bufferSizeInBytes)
	{
		// Zero means unlimited, and an empty transfer adds nothing.
		if (maximumBytesPerSecond <= 0 || bufferSizeInBytes <= 0)
		{
			return;
		}

		byteCount += bufferSizeInBytes;
		long elapsedMilliseconds = TickCount - start;

		if (elapsedMilliseconds > 0)
		{
			// For example, with a limit of 1000 B/s and 4000 bytes after 2000 ms, the rate is 2000
			// B/s. wakeElapsed is then 4000 ms, so the thread sleeps 2000 ms.
			long bytesPerSecond = byteCount * 1000L / elapsedMilliseconds;

			if (bytesPerSecond > maximumBytesPerSecond)
			{
				long wakeElapsed = byteCount * 1000L / maximumBytesPerSecond;
				int toSleep = (int)(wakeElapsed - elapsedMilliseconds);

				// Delays of one millisecond or less are skipped. After a real sleep, the window is
				// reset if it has run past a second.
				if (toSleep > 1)
				{
					try
					{
						Thread.Sleep(toSleep);
					}
					catch (ThreadAbortException)
					{
					}

					ResetWindow();
				}
			}
		}
	}


	protected void ResetWindow()
	{
		long elapsedMilliseconds = TickCount - start;

		// A window of a second or less keeps counting, so short bursts are averaged together.
		if (elapsedMilliseconds > 1000)
		{
			byteCount = 0;
			start = TickCount;
		}
	}
}
