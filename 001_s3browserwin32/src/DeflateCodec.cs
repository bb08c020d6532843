/*
 * Decompresses a deflate-style bit stream, and also holds a growable integer list, a
 * filter-control interface and constant header and error strings. CopyStream wraps the source in
 * an InflateStream and copies its output to the target in 4096-byte chunks until Read returns 0.
 * InflateStream reads block headers and symbols through a BitReader, which takes bits least
 * significant first. It decodes literals and length/distance pairs by walking HuffmanNode trees.
 * Matches are replayed from an OutputWindow ring buffer of recent output, and a match cut short by
 * a full caller buffer resumes on the next Read.
 */
#pragma warning disable 1591

/// <summary>
/// A growable list of integers.
/// </summary>
internal sealed class IntList
{
	/// <summary>
	/// Starts at 16 slots and doubles when full; only the first count entries hold added values.
	/// </summary>
	private int [] buffer;
	private int count;
	
	/// <summary>
	/// Returns number of values in this collection
	/// </summary>
	public int Count
	{
		get
		{
			return this.count;
		}
	}
	
	[System.Runtime.CompilerServices.IndexerName("Item")]
	public int this[int index]
	{
		get
		{
			return this.buffer[index];
		}
	}
	
	public IntList()
	{
		this.buffer = new int[16];
	}
	
	/// <summary>
	/// Appends one value
	/// </summary>
	/// <param name="value"></param>
	/// <returns>The last inserted position</returns>
	public int Add(int value)
	{
		if (this.count == this.buffer.Length)
		{
			int [] newBuf = new int[this.count * 2];
			System.Array.Copy(this.buffer, 0, newBuf, 0, this.count);
			this.buffer = newBuf;
		}
		this.buffer[this.count] = value;
		// Returns the slot of the new value before incrementing, so the first Add returns 0.
		return this.count++;
	}
	
	/// <summary>
	///  returns a copy of current collection
	/// </summary>
	/// <returns>a copy of current collection as integer[]</returns>
	public int [] ToArray()
	{
		 // The copy is trimmed to count, so later Adds do not change it.
		 int [] array = new int[this.count];
		 System.Array.Copy(this.buffer, 0, array, 0, this.count);
		 return array;
	}
}

/// <summary>
/// A node of a Huffman decoding tree.
/// </summary>
internal sealed class HuffmanNode 
{
	/// <summary>
	/// DecodeSymbol follows One for a 1 bit and Zero for a 0 bit until it reaches a leaf; reaching
	/// a null child throws.
	/// </summary>
	internal bool IsLeaf;
	internal ushort Symbol;
	internal HuffmanNode Zero;
	internal HuffmanNode One;
}

/// <summary>
/// The literal/length tree and the distance tree of a block.
/// </summary>
internal sealed class TreePair
{
	internal HuffmanNode LiteralTree;
	internal HuffmanNode DistanceTree;
}

/// <summary>
/// Decompression of deflate-style streams.
/// </summary>
internal sealed class DeflateCodec
{
	/// <summary>
	/// Inflates all data from inputStream and writes it to outputStream
	/// </summary>
	/// <param name="inputStream">The compressed source stream</param>
	/// <param name="outputStream">Where to write the data</param>
	public static void CopyStream(System.IO.Stream inputStream, System.IO.Stream outputStream)
	{
		byte[] buffer = new byte[4096];
		InflateStream input = new InflateStream(inputStream);
		System.IO.Stream output = outputStream;
		int bytesRead;
		
		// The output is written as it is produced and is neither flushed nor closed here.
		while ((bytesRead = input.Read(buffer, 0, buffer.Length)) > 0)
		{
			output.Write(buffer, 0, bytesRead);
		}
	}

	/// <summary>
	/// Reads decompressed data from a compressed stream.
	/// </summary>
	public sealed class InflateStream
	{
		private BitReader reader;
		private TreePair trees;
		/// <summary>
		/// Set from the header's first bit; once that block is read, ReadBlockHeader returns false
		/// and the stream finishes.
		/// </summary>
		private bool lastBlock;
		/// <summary>
		/// Raw bytes left in a type-6 block.
		/// </summary>
		private int storedRemaining;
		private bool finished;
		/// <summary>
		/// Bytes of the current match not yet delivered; with copyDistance it carries a match
		/// across Read calls.
		/// </summary>
		private int copyLength;
		private bool blockEnded;
		/// <summary>
		/// Keeps the latest 32769 output bytes; distances beyond that are rejected.
		/// </summary>
		private OutputWindow window = new OutputWindow(32769);
		/// <summary>
		/// -1 means the next header must be read before any data.
		/// </summary>
		private int blockType = -1;
		private int copyDistance = -1;

		public InflateStream(System.IO.Stream input)
		{
			this.reader = new BitReader(input);
		}

		/// <summary>
		/// Fills up to count bytes. When a block yields nothing, blockType is reset to -1 so the
		/// next pass reads a new header. After the last block, later calls return 0.
		/// </summary>
		public int Read(byte[] buffer, int offset, int count)
		{
			if (count == 0 || this.finished)
			{
				return 0;
			}
			int total = 0;
			while (total < count)
			{
				while (this.blockType < 0 && !this.finished)
				{
					this.finished = !this.ReadBlockHeader();
				}
				if (this.finished)
				{
					break;
				}
				int read = this.ReadBlockData(buffer, offset + total, count - total);
				if (read > 0)
				{
					total += read;
				}
				else
				{
					this.blockType = -1;
				}
			}
			return total;
		}

		private bool ReadBlockHeader()
		{
			if (this.lastBlock)
			{
				return false;
			}
			this.lastBlock = this.reader.ReadBits(1) > 0;
			this.blockType = this.reader.ReadBits(3);
			if (this.blockType == 6)
			{
				// Type 6 carries raw bytes: the reader skips to a byte boundary and the 16-bit
				// length is XORed with the constant. Because blockEnded is true, only the raw-byte
				// path runs.
				this.reader.AlignToByte();
				this.storedRemaining = this.reader.ReadBits(16) ^ 26727;
				this.trees = null;
				this.blockEnded = true;
			}
			else if (this.blockType == 1)
			{
				this.storedRemaining = 0;
				// Type 1 uses shared trees from DeflateEncoder; type 2 reads its code lengths from
				// the stream first.
				this.trees = DeflateEncoder.FixedBlockTrees;
				this.blockEnded = false;
			}
			else if (this.blockType == 2)
			{
				Dimensions[] literalCodes;
				Dimensions[] distanceCodes;
				this.ReadDynamicTrees(this.reader, out literalCodes, out distanceCodes);
				this.storedRemaining = 0;
				this.trees = DeflateEncoder.BuildBlockTrees(literalCodes, distanceCodes);
				this.blockEnded = false;
			}
			return true;
		}

		private int ReadBlockData(byte[] buffer, int offset, int count)
		{
			int start = offset;
			if (this.blockType == 6)
			{
				if (this.storedRemaining > 0)
				{
					int chunk = System.Math.Min(count, this.storedRemaining);
					this.reader.FillBuffer(buffer, offset, chunk);
					// Raw bytes also enter the window so matches in later blocks can refer to
					// them.
					this.window.AddBytes(buffer, offset, chunk);
					this.storedRemaining -= chunk;
					offset += chunk;
				}
			}
			else if (!this.blockEnded)
			{
				// Finishes a match that an earlier call stopped because the caller's buffer was
				// full.
				if (this.copyLength > 0)
				{
					this.CopyMatch(buffer, ref offset, ref count);
				}
				while (count > 0)
				{
					int symbol = DecodeSymbol(this.reader, this.trees.LiteralTree);
					// Symbol 256 ends the block. blockEnded stays true, so the next call returns 0
					// and Read moves to the next header.
					this.blockEnded = symbol == 256;
					if (this.blockEnded)
					{
						break;
					}
					if (symbol < 256)
					{
						buffer[offset++] = (byte)symbol;
						this.window.AddByte((byte)symbol);
						count--;
					}
					else if (symbol <= 285)
					{
						int length = DecodeLength(this.reader, symbol);
						int distance = DecodeDistance(this.reader, this.trees.DistanceTree);
						// The distance must fit both the window and the bytes output so far. For
						// example, distance 5 after only 3 output bytes throws.
						if (distance <= 0 || distance > this.window.size || distance > this.window.totalWritten)
						{
							throw new System.IO.InvalidDataException("Invalid match distance.");
						}
						this.copyDistance = distance;
						this.copyLength = length;
						this.CopyMatch(buffer, ref offset, ref count);
					}
				}
			}
			return offset - start;
		}

		private void CopyMatch(byte[] buffer, ref int offset, ref int count)
		{
			// The history chunk holds at most copyDistance bytes and is repeated to cover longer
			// matches. For distance 2, length 5 and chunk "ab", the loop writes "ab" twice and the
			// final copy writes "a", giving "ababa".
			int remaining = System.Math.Min(this.copyLength, count);
			byte[] chunk = this.window.CopyFromHistory(this.copyDistance, System.Math.Min(remaining, this.copyDistance));
			count -= remaining;
			this.copyLength -= remaining;
			while (remaining > chunk.Length)
			{
				System.Array.Copy(chunk, 0, buffer, offset, chunk.Length);
				offset += chunk.Length;
				remaining -= chunk.Length;
				this.window.AddBytes(chunk, 0, chunk.Length);
			}
			System.Array.Copy(chunk, 0, buffer, offset, remaining);
			offset += remaining;
			this.window.AddBytes(chunk, 0, remaining);
		}

		/// <summary>
		/// Skips the given number of decompressed bytes.
		/// </summary>
		/// <returns>true if all bytes could be skipped</returns>
		public bool Skip(int count)
		{
			byte[] buffer = new byte[1024];
			int read;
			while (count > 0 && (read = this.Read(buffer, 0, System.Math.Min(1024, count))) > 0)
			{
				count -= read;
			}
			return count <= 0;
		}

		/// <summary>
		/// Reads and discards the rest of the stream.
		/// </summary>
		public void Drain()
		{
			byte[] buffer = new byte[1024];
			while (this.Read(buffer, 0, 1024) > 0)
			{
			}
		}

		private static int DecodeSymbol(BitReader reader, HuffmanNode node)
		{
			while (node != null && !node.IsLeaf)
			{
				node = reader.ReadBits(1) > 0 ? node.One : node.Zero;
			}
			if (node == null)
			{
				throw new System.IO.InvalidDataException("Invalid Huffman code.");
			}
			return node.Symbol;
		}

		private static int DecodeLength(BitReader reader, int symbol)
		{
			int baseLength;
			int extraBits;
			// The extra bits are read as an unsigned number and added to the base.
			DeflateEncoder.GetLengthBaseAndExtra(symbol, out baseLength, out extraBits);
			if (extraBits > 0)
			{
				return baseLength + reader.ReadBits(extraBits);
			}
			return baseLength;
		}

		private static int DecodeDistance(BitReader reader, HuffmanNode tree)
		{
			int code = DecodeSymbol(reader, tree);
			// Codes beyond the end of either table are rejected.
			if (code >= DeflateEncoder.DistanceBases.Length || code >= DeflateEncoder.DistanceExtraBits.Length)
			{
				throw new System.IO.InvalidDataException("Invalid distance code.");
			}
			int baseDistance = DeflateEncoder.DistanceBases[code];
			int extraBits = DeflateEncoder.DistanceExtraBits[code];
			if (extraBits > 0)
			{
				return baseDistance + reader.ReadBits(extraBits);
			}
			return baseDistance;
		}

		private void ReadDynamicTrees(BitReader reader, out Dimensions[] literalCodes, out Dimensions[] distanceCodes)
		{
			// These give 257–288 literal/length lengths, 1–32 distance lengths and 4–19
			// code-length lengths.
			int literalCount = reader.ReadBits(5) + 257;
			int distanceCount = reader.ReadBits(5) + 1;
			int codeLengthCount = reader.ReadBits(4) + 4;
			int[] order = DeflateEncoder.CodeLengthOrder;
			int[] codeLengthLengths = new int[19];
			for (int i = 0; i < codeLengthCount; i++)
			{
				// Lengths arrive in CodeLengthOrder sequence; slots not read stay 0.
				codeLengthLengths[order[i]] = reader.ReadBits(3);
			}
			Dimensions[] codeLengthCodes = DeflateEncoder.CreateNodes(codeLengthLengths);
			HuffmanNode codeLengthTree = DeflateEncoder.BuildTree(codeLengthCodes);
			// One run of lengths covers both alphabets: the first literalCount are literal/length
			// lengths and the rest are distance lengths.
			int[] lengths = ReadCodeLengths(reader, codeLengthTree, literalCount + distanceCount);
			literalCodes = new Dimensions[literalCount];
			for (int i = 0; i < literalCount; i++)
			{
				literalCodes[i].Height = lengths[i];
			}
			DeflateEncoder.AssignCanonicalCodes(literalCodes);
			distanceCodes = new Dimensions[distanceCount];
			for (int i = 0; i < distanceCount; i++)
			{
				distanceCodes[i].Height = lengths[i + literalCount];
			}
			DeflateEncoder.AssignCanonicalCodes(distanceCodes);
		}

		/// <summary>
		/// Symbols 0–15 are lengths themselves. 16 repeats the previous length 3–6 times, 17 gives
		/// 3–10 zeros and 18 gives 11–138 zeros. Zero runs just advance index, relying on the array
		/// starting zeroed. The repeat-1 step plus the final increment advances index by repeat;
		/// for example, index 4 with symbol 17 and extra bits 2 moves to 9.
		/// </summary>
		private static int[] ReadCodeLengths(BitReader reader, HuffmanNode tree, int count)
		{
			int[] lengths = new int[count];
			int index = 0;
			while (index < count)
			{
				int symbol = DecodeSymbol(reader, tree);
				if (symbol < 16)
				{
					lengths[index] = symbol;
				}
				else if (symbol == 16)
				{
					int repeat = reader.ReadBits(2) + 3;
					if (index == 0 || index + repeat > count)
					{
						throw new System.IO.InvalidDataException("Invalid code length repeat.");
					}
					for (int i = 0; i < repeat; i++)
					{
						lengths[index + i] = lengths[index - 1];
					}
					index += repeat - 1;
				}
				else if (symbol == 17)
				{
					int repeat = reader.ReadBits(3) + 3;
					if (index + repeat > count)
					{
						throw new System.IO.InvalidDataException("Invalid code length repeat.");
					}
					index += repeat - 1;
				}
				else if (symbol == 18)
				{
					int repeat = reader.ReadBits(7) + 11;
					if (index + repeat > count)
					{
						throw new System.IO.InvalidDataException("Invalid code length repeat.");
					}
					index += repeat - 1;
				}
				index++;
			}
			return lengths;
		}
	}

	/// <summary>
	/// Reads single bits from a stream, least significant bit first.
	/// </summary>
	private sealed class BitReader
	{
		/// <summary>
		/// bitBuffer holds bitCount loaded bits, of which the low bitOffset are already consumed;
		/// position counts consumed bits.
		/// </summary>
		private uint bitBuffer;
		private int bitOffset;
		private int bitCount;
		private System.IO.Stream stream;
		internal long position;

		internal BitReader(System.IO.Stream stream)
		{
			this.stream = stream;
		}

		internal int ReadBits(int count)
		{
			this.position += count;
			int needed = count - (this.bitCount - this.bitOffset);
			while (needed > 0)
			{
				// At end of stream ReadByte returns -1, and the checked conversion then throws
				// OverflowException.
				this.bitBuffer |= checked((uint)this.stream.ReadByte()) << this.bitCount;
				this.bitCount += 8;
				needed -= 8;
			}
			// For example, reading 3 bits from an empty buffer loads one byte, returns its low 3
			// bits and leaves bitOffset at 3.
			int result = (int)(this.bitBuffer >> this.bitOffset) & ((1 << count) - 1);
			this.bitOffset += count;
			if (this.bitCount == this.bitOffset)
			{
				this.bitOffset = this.bitCount = 0;
				this.bitBuffer = 0;
			}
			else if (this.bitOffset >= 8)
			{
				// Drops whole consumed bytes so offset stays below 8 and the 32-bit buffer keeps
				// room for new bytes.
				this.bitBuffer >>= this.bitOffset;
				this.bitCount -= this.bitOffset;
				this.bitOffset = 0;
			}
			return result;
		}

		/// <summary>
		/// Discards the unread bits of the current byte (still counted in position), so the next
		/// read starts at the following stream byte.
		/// </summary>
		internal void AlignToByte()
		{
			if (this.bitCount != this.bitOffset)
			{
				this.position += this.bitCount - this.bitOffset;
			}
			this.bitCount = this.bitOffset = 0;
			this.bitBuffer = 0;
		}

		/// <summary>
		/// Reads directly from the stream, past the bit buffer, so the buffer must be empty first,
		/// as AlignToByte leaves it. A short stream throws EndOfStreamException.
		/// </summary>
		internal void FillBuffer(byte[] buffer, int offset, int count)
		{
			int read = 0;
			while (read < count)
			{
				int n = this.stream.Read(buffer, offset + read, count - read);
				if (n <= 0)
				{
					throw new System.IO.EndOfStreamException();
				}
				read += n;
			}
			this.position += read << 3;
		}
	}

	/// <summary>
	/// A ring buffer holding the most recently written bytes.
	/// </summary>
	private sealed class OutputWindow
	{
		private byte[] buffer;
		/// <summary>
		/// Next slot to write; it wraps to 0 at size.
		/// </summary>
		private int writePos;
		internal int size;
		internal long totalWritten;

		internal OutputWindow(int size)
		{
			this.size = size;
			this.buffer = new byte[size];
		}

		internal void AddByte(byte value)
		{
			this.buffer[this.writePos++] = value;
			if (this.writePos >= this.size)
			{
				this.writePos = 0;
			}
			this.totalWritten++;
		}

		internal void AddBytes(byte[] data, int offset, int count)
		{
			this.totalWritten += count;
			if (count >= this.size)
			{
				System.Array.Copy(data, offset, this.buffer, 0, this.size);
				this.writePos = 0;
				return;
			}
			if (this.writePos + count > this.size)
			{
				// For example, with size 10, writePos 8 and count 5, 2 bytes go at the end, 3 at
				// the start, and writePos becomes 3.
				int first = this.size - this.writePos;
				int rest = this.writePos + count - this.size;
				System.Array.Copy(data, offset, this.buffer, this.writePos, first);
				System.Array.Copy(data, offset + first, this.buffer, 0, rest);
				this.writePos = rest;
				return;
			}
			System.Array.Copy(data, offset, this.buffer, this.writePos, count);
			this.writePos += count;
			if (this.writePos == this.size)
			{
				this.writePos = 0;
			}
		}

		internal byte[] CopyFromHistory(int distance, int length)
		{
			byte[] result = new byte[length];
			// The distance reaches back past slot 0. For example, with size 10, writePos 3,
			// distance 5 and length 4, tail is 2: slots 8–9 are copied, then slots 0–1.
			if (this.writePos < distance)
			{
				int tail = distance - this.writePos;
				if (tail < length)
				{
					System.Array.Copy(this.buffer, this.size - tail, result, 0, tail);
					System.Array.Copy(this.buffer, 0, result, tail, length - tail);
				}
				else
				{
					System.Array.Copy(this.buffer, this.size - tail, result, 0, length);
				}
			}
			else
			{
				System.Array.Copy(this.buffer, this.writePos - distance, result, 0, length);
			}
			return result;
		}
	}
}

/// <summary>
/// A control that supplies a filter pattern.
/// </summary>
public interface IFilterControl
{
	/// <summary>
	/// Raised when the pattern changes; KeyUp lets hosts react to keys in the control.
	/// </summary>
	event System.EventHandler FilterChanged;
	event System.Windows.Forms.KeyEventHandler KeyUp;
	bool FilterIsReady
	{
		get;
	}
	string Name
	{
		get;
	}
	string Hint
	{
		get;
	}
	/// <summary>
	/// The filter text, readable and settable by the host.
	/// </summary>
	string Pattern {
		get;
		set;
	}
	System.Windows.Forms.Control Control
	{
		get;
	}
}

/// <summary>
/// Request header names and canned ACL values.
/// </summary>
public static class AmzHeaders
{
    /// <summary>
    /// Amazon S3 request header names and canned ACL values sent as strings.
    /// </summary>
    public const string AmzPrefix = "x-amz-";
    
    public const string AclHeader = "x-amz-acl";
    
    public const string MetaPrefix = "x-amz-meta-";
    
    public const string PrivateAcl = "private";
    
    public const string PublicReadAcl = "public-read";
}

/// <summary>
/// Error codes.
/// </summary>
public static class ErrorCodes 
{
	/// <summary>
	/// Error code strings passed as plain text.
	/// </summary>
	public const string InvalidFileSizeCode = "InvalidFileSize";
	
	public const string InvalidChecksumCode = "InvalidChecksum";
	
	public const string GeneralFailureCode = "GeneralFailure";
}
