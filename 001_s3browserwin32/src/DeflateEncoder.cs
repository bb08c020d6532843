/*
 * Supplies the static tables and helpers for Deflate-style Huffman coding. The static constructor
 * fills the length and distance base and extra-bit tables and the fixed literal and distance
 * codes, then builds bit-by-bit trees from those codes, so every other member can rely on the
 * tables being complete. Symbol frequencies become length-limited code lengths through
 * package-merge, AssignCanonicalCodes turns lengths into code values, and BuildTree turns code
 * values into trees. Separately, lengths and distances map to a symbol plus extra bits by binary
 * search over the base tables, and code-length sequences are run-length encoded with repeat
 * symbols 16, 17 and 18.
 */
using System;

internal sealed class DeflateEncoder {
    /// <summary>
    /// Fixed code tables, indexed by symbol: Width holds the code value and Height holds its bit
    /// length, as the static constructor and AssignCanonicalCodes use them.
    /// </summary>
    internal static Dimensions[] FixedLiteralCodes;
    internal static Dimensions[] FixedDistanceCodes;
    internal static TreePair FixedBlockTrees;
    /// <summary>
    /// The order of the 19 code-length-alphabet symbols, starting with the repeat codes 16, 17 and
    /// 18.
    /// </summary>
    internal static readonly int[] CodeLengthOrder;
    internal static readonly int[] LengthBases;
    internal static readonly int[] LengthExtraBits;
    internal static readonly int[] DistanceBases;
    internal static readonly int[] DistanceExtraBits;

    static DeflateEncoder() {
        CodeLengthOrder = new int[] { 16, 17, 18, 0, 8, 7, 9, 6, 10, 5, 11, 4, 12, 3, 13, 2, 14, 1, 15 };
        LengthBases = new int[] {
            3, 4, 5, 6, 7, 8, 9, 10, 11, 13, 15, 17, 19, 23, 27, 31,
            35, 43, 51, 59, 67, 83, 99, 115, 131, 163, 195, 227, 258
        };
        // Entries 0 to 7 and the last entry (length 258) keep 0 extra bits; from index 8 the count
        // rises by one every 4 entries, e.g. index 8 gets 1 and index 27 gets 5.
        LengthExtraBits = new int[29];
        int extraBits = 0;
        for (int i = 8; i < 28; i++) {
            if (i % 4 == 0) {
                extraBits++;
            }
            LengthExtraBits[i] = extraBits;
        }
        DistanceBases = new int[] {
            1, 2, 3, 4, 5, 7, 9, 13, 17, 25, 33, 49, 65, 97, 129, 193,
            257, 385, 513, 769, 1025, 1537, 2049, 3073, 4097, 6145, 8193, 12289, 16385, 24577
        };
        // Entries 0 to 3 keep 0; from index 4 the count rises every 2 entries, so index 4 gets 1
        // and index 29 gets 13.
        DistanceExtraBits = new int[30];
        extraBits = 0;
        for (int i = 4; i < 30; i++) {
            if (i % 2 == 0) {
                extraBits++;
            }
            DistanceExtraBits[i] = extraBits;
        }
        FixedLiteralCodes = new Dimensions[288];
        FixedDistanceCodes = new Dimensions[32];
        // Fixed literal codes are assigned directly rather than through AssignCanonicalCodes, e.g.
        // symbol 0 gets the 8-bit value 48 and symbol 256 the 7-bit value 0.
        for (int i = 0; i <= 143; i++) {
            FixedLiteralCodes[i].Width = 48 + i;
            FixedLiteralCodes[i].Height = 8;
        }
        for (int i = 144; i <= 255; i++) {
            FixedLiteralCodes[i].Width = 400 + i - 144;
            FixedLiteralCodes[i].Height = 9;
        }
        for (int i = 256; i <= 279; i++) {
            FixedLiteralCodes[i].Width = i - 256;
            FixedLiteralCodes[i].Height = 7;
        }
        for (int i = 280; i <= 287; i++) {
            FixedLiteralCodes[i].Width = 192 + i - 280;
            FixedLiteralCodes[i].Height = 8;
        }
        for (int i = 0; i <= 31; i++) {
            FixedDistanceCodes[i].Width = i;
            FixedDistanceCodes[i].Height = 5;
        }
        FixedBlockTrees = BuildBlockTrees(FixedLiteralCodes, FixedDistanceCodes);
    }

    /// <summary>
    /// Weighted sum over values; weights must be at least as long as values or indexing throws.
    /// </summary>
    internal static int DotProduct(int[] values, int[] weights) {
        int sum = 0;
        for (int i = 0; i < values.Length; i++) {
            sum = sum + values[i] * weights[i];
        }
        return sum;
    }

    /// <summary>
    /// Bits needed to write the given symbol counts with the fixed codes; only code lengths are
    /// summed, extra bits are not counted. Neither array may be longer than its fixed table.
    /// </summary>
    internal static int TotalCost(int[] literalCounts, int[] distanceCounts) {
        int total = 0;
        for (int i = 0; i < literalCounts.Length; i++) {
            total += literalCounts[i] * FixedLiteralCodes[i].Height;
        }
        for (int i = 0; i < distanceCounts.Length; i++) {
            total += distanceCounts[i] * FixedDistanceCodes[i].Height;
        }
        return total;
    }

    internal static Dimensions[] CreateNodes(int[] lengths) {
        Dimensions[] nodes = new Dimensions[lengths.Length];
        for (int i = 0; i < lengths.Length; i++) {
            nodes[i].Height = lengths[i];
        }
        AssignCanonicalCodes(nodes);
        return nodes;
    }

    /// <summary>
    /// Gives each symbol with a non-zero length a code value so that codes of one length are
    /// consecutive in symbol order and shorter codes sort first. Example: lengths [2,1,3,3] give
    /// counts 1,1,2 for lengths 1 to 3, first codes 0, 2 and 6, so the codes are 2, 0, 6 and 7. An
    /// empty array throws on the first read.
    /// </summary>
    internal static void AssignCanonicalCodes(Dimensions[] codes) {
        int maxLength = codes[0].Height;
        for (int i = 1; i < codes.Length; i++) {
            if (maxLength < codes[i].Height) {
                maxLength = codes[i].Height;
            }
        }
        int[] lengthCounts = new int[maxLength + 1];
        for (int i = 0; i < codes.Length; i++) {
            lengthCounts[codes[i].Height]++;
        }
        int[] nextCode = new int[maxLength + 1];
        int code = 0;
        // Zero-length symbols are counted above but get no code; clearing their count keeps them
        // from shifting the first code of length 1.
        lengthCounts[0] = 0;
        for (int bits = 1; bits <= maxLength; bits++) {
            // The addition is evaluated before the shift, so this is (code + count) << 1.
            code = code + lengthCounts[bits - 1] << 1;
            nextCode[bits] = code;
        }
        for (int i = 0; i < codes.Length; i++) {
            int length = codes[i].Height;
            if (length != 0) {
                codes[i].Width = nextCode[length];
                nextCode[length]++;
            }
        }
    }

    internal static TreePair BuildBlockTrees(Dimensions[] literalCodes, Dimensions[] distanceCodes) {
        TreePair trees = new TreePair();
        trees.LiteralTree = BuildTree(literalCodes);
        trees.DistanceTree = BuildTree(distanceCodes);
        return trees;
    }

    /// <summary>
    /// Only symbols with a positive length enter the tree; the symbol's position is kept as Index
    /// and returned as the leaf's Symbol.
    /// </summary>
    internal static HuffmanNode BuildTree(Dimensions[] codes) {
        TreeNode2[] nodes = new TreeNode2[codes.Length];
        int count = 0;
        for (int i = 0; i < codes.Length; i++) {
            if (codes[i].Height <= 0) {
                continue;
            }
            TreeNode2 node = default(TreeNode2);
            node.Symbol = codes[i];
            node.Index = (ushort)i;
            nodes[count++] = node;
        }
        return BuildSubtree(nodes, count, 0, 0);
    }

    /// <summary>
    /// Each call handles the codes whose first depth bits equal prefix. A code whose length is
    /// depth and value is prefix ends here as a leaf; the rest split on the next bit, read from the
    /// most significant end, into the Zero and One children.
    /// </summary>
    private static HuffmanNode BuildSubtree(TreeNode2[] nodes, int count, int prefix, int depth) {
        TreeNode2[] zeros = new TreeNode2[count];
        TreeNode2[] ones = new TreeNode2[count];
        HuffmanNode result = new HuffmanNode();
        result.IsLeaf = false;
        int oneCount = 0;
        int zeroCount = 0;
        for (int i = 0; i < count; i++) {
            TreeNode2 node = nodes[i];
            if (node.Symbol.Height == depth && node.Symbol.Width == prefix) {
                result.IsLeaf = true;
                result.Symbol = node.Index;
                continue;
            }
            // Subtraction binds before the shift, and the shift before the mask: this takes bit
            // (Height - depth - 1) of the code.
            if ((node.Symbol.Width >> node.Symbol.Height - depth - 1 & 1) != 0) {
                ones[oneCount++] = node;
            } else {
                zeros[zeroCount++] = node;
            }
        }
        if (result.IsLeaf) {
            return result;
        }
        if (zeroCount > 0) {
            result.Zero = BuildSubtree(zeros, zeroCount, prefix << 1, depth + 1);
        }
        if (oneCount > 0) {
            result.One = BuildSubtree(ones, oneCount, prefix << 1 | 1, depth + 1);
        }
        return result;
    }

    /// <summary>
    /// Expects a length symbol from 257 to 285, e.g. 266 gives base 11 with 1 extra bit.
    /// </summary>
    internal static void GetLengthBaseAndExtra(int code, out int baseLength, out int extraBits) {
        baseLength = LengthBases[code - 257];
        extraBits = LengthExtraBits[code - 257];
    }

    /// <summary>
    /// BinarySearch returns the complement of the insertion point when the length is not a base, so
    /// stepping back one gives the largest base at or below it. Example: 12 is not found, insertion
    /// point 10 becomes index 9, base 11, code 266, extra value 1 in 1 bit.
    /// </summary>
    internal static void EncodeLength(int length, out int code, out int extraValue, out int extraBits) {
        int index = Array.BinarySearch<int>(LengthBases, length);
        if (index < 0) {
            index = ~index - 1;
        }
        code = index + 257;
        extraValue = length - LengthBases[index];
        extraBits = LengthExtraBits[index];
    }

    /// <summary>
    /// Same search as EncodeLength over distance bases; e.g. distance 6 gives code 4, base 5, extra
    /// value 1 in 1 bit.
    /// </summary>
    internal static void EncodeDistance(int distance, out int code, out int extraValue, out int extraBits) {
        int index = Array.BinarySearch<int>(DistanceBases, distance);
        if (index < 0) {
            index = ~index - 1;
        }
        code = index;
        extraValue = distance - DistanceBases[index];
        extraBits = DistanceExtraBits[index];
    }

    internal static int[] BuildLimitedCodeLengths(int[] frequencies, int maxBits) {
        return LengthLimiter.PackageMerge(frequencies, maxBits);
    }

    internal static int[] BuildCodeLengths(int[] frequencies) {
        return LengthLimiter.PackageMerge(frequencies, 15);
    }

    /// <summary>
    /// Extra-bit widths for the repeat codes that RunLengthEncode emits; all other symbols have
    /// none.
    /// </summary>
    internal static int RepeatCodeExtraBits(int code) {
        switch (code) {
        case 16:
            return 2;
        case 17:
            return 3;
        case 18:
            return 7;
        default:
            return 0;
        }
    }

    /// <summary>
    /// Output is a flat list where each repeat code 16, 17 or 18 is directly followed by its extra
    /// value, and every other entry is a plain length. Example: five zeros become 17, 2.
    /// </summary>
    internal static int[] RunLengthEncode(int[] lengths, int offset, int count) {
        IntList result = new IntList();
        int position = 0;
        while (position < count) {
            int value = lengths[offset + position];
            if (value == 0) {
                int run = 0;
                do {
                    run++;
                } while (position + run < count && run < 138 && lengths[offset + position + run] == 0);
                // Runs of one or two zeros are cheaper as literal zeros.
                if (run < 3) {
                    if (run >= 1) {
                        result.Add(0);
                    }
                    if (run >= 2) {
                        result.Add(0);
                    }
                } else if (run < 11) {
                    result.Add(17);
                    result.Add(run - 3);
                } else {
                    result.Add(18);
                    result.Add(run - 11);
                }
                position += run;
                continue;
            }
            position++;
            result.Add(value);
            // The value itself is written first, then up to 6 following copies may become one 16
            // code (3 to 6 copies, extra 0 to 3); fewer than 3 copies are left for later
            // iterations to write one by one.
            int repeat = 0;
            while (position + repeat < count && repeat < 6 && lengths[offset + position + repeat] == value) {
                repeat++;
            }
            if (repeat >= 3) {
                result.Add(16);
                result.Add(repeat - 3);
                position += repeat;
            }
        }
        return result.ToArray();
    }

    internal static int ValidateSignature(int value) {
        if (value == 82) {
            return 7;
        }
        return -1;
    }

    private sealed class LengthLimiter {
        /// <summary>
        /// Sorts symbols by frequency while keeping their original indices, drops zero frequencies,
        /// and maps the computed lengths back. Example: [5,0,3] sorts to [0,3,5] with order
        /// [1,2,0]; [3,5] get lengths [1,1], giving [1,0,1]. Zero-frequency symbols keep length 0,
        /// and a single used symbol gets length 1.
        /// </summary>
        internal static int[] PackageMerge(int[] frequencies, int maxBits) {
            int[] order = new int[frequencies.Length];
            for (int i = 0; i < order.Length; i++) {
                order[i] = i;
            }
            int[] sorted = new int[frequencies.Length];
            Array.Copy(frequencies, sorted, frequencies.Length);
            Array.Sort<int, int>(sorted, order);
            int skipped = 0;
            while (skipped < sorted.Length && sorted[skipped] == 0) {
                skipped++;
            }
            int[] used = new int[sorted.Length - skipped];
            Array.Copy(sorted, skipped, used, 0, used.Length);
            int[] lengths;
            if (used.Length == 0) {
                lengths = new int[0];
            } else if (used.Length == 1) {
                lengths = new int[1];
                lengths[0] = 1;
            } else {
                lengths = ComputeLengths(used, maxBits);
            }
            int[] result = new int[frequencies.Length];
            for (int i = 0; i < lengths.Length; i++) {
                result[order[i + skipped]] = lengths[i];
            }
            return result;
        }

        /// <summary>
        /// Package-merge over ascending weights: each level merges the pair sums of the level below
        /// with the original weights, for maxBits levels. Walking back from the top, the first
        /// 2*(count-1) items are taken; each original weight taken adds one bit to that symbol, and
        /// the packages taken set how many items the next lower level must supply.
        /// </summary>
        private static int[] ComputeLengths(int[] weights, int maxBits) {
            int count = weights.Length;
            int[][] levels = new int[maxBits][];
            levels[0] = weights;
            int[] packages = new int[weights.Length / 2];
            for (int i = 0; i < packages.Length; i++) {
                packages[i] = weights[i * 2] + weights[i * 2 + 1];
            }
            for (int level = 1; level < maxBits; level++) {
                int[] merged = Merge(packages, weights);
                levels[level] = merged;
                packages = new int[merged.Length / 2];
                for (int i = 0; i < packages.Length; i++) {
                    packages[i] = merged[i * 2] + merged[i * 2 + 1];
                }
            }
            int[] lengths = new int[count];
            int take = count - 1;
            for (int level = maxBits - 1; level >= 0; level--) {
                int[] items = levels[level];
                int packageCount = 0;
                int index = 0;
                for (int i = 0; i < take * 2; i++) {
                    // An item counts as an original weight when it equals the next unused weight
                    // in order; Merge places a weight before an equal package so that these
                    // matches line up.
                    if (index < weights.Length && weights[index] == items[i]) {
                        lengths[index]++;
                        index++;
                    } else {
                        packageCount++;
                    }
                }
                take = packageCount;
            }
            return lengths;
        }

        private static int[] Merge(int[] packages, int[] items) {
            int[] result = new int[packages.Length + items.Length];
            int packageIndex = 0;
            int itemIndex = 0;
            int resultIndex = 0;
            while (packageIndex < packages.Length && itemIndex < items.Length) {
                // On a tie the original item goes first, which the backtracking in ComputeLengths
                // relies on.
                if (packages[packageIndex] >= items[itemIndex]) {
                    result[resultIndex++] = items[itemIndex++];
                } else {
                    result[resultIndex++] = packages[packageIndex++];
                }
            }
            while (packageIndex < packages.Length) {
                result[resultIndex++] = packages[packageIndex++];
            }
            while (itemIndex < items.Length) {
                result[resultIndex++] = items[itemIndex++];
            }
            return result;
        }
    }

    /// <summary>
    /// Pairs a symbol's code with its position, so that BuildSubtree can report the symbol at a
    /// leaf.
    /// </summary>
    private struct TreeNode2 {
        internal Dimensions Symbol;
        internal ushort Index;
    }
}
