/*
 * Provides shuffling over any IFFRandom, an adapter that wraps System.Random, and a seedable
 * four-word xor-shift generator. The shuffles walk from the last index down to 1, draw one NextInt
 * per step and swap that slot with a position at or below it. FFRandom128 starts from fixed
 * default state words, so without ReSeed every instance produces the same sequence. ReSeed
 * replaces the state from four ints or 32 hex characters, and ExportSeedHash writes the current
 * state back in that hex layout.
 */
namespace BrivaRo.Random {
    public static class FFRandomUtils {
        public static void Shuffle<T>(this IFFRandom random, T[] array) {
            for (int i = array.Length - 1; i >= 1; --i) {
                // Masking clears the sign bit so the remainder is never negative; e.g. with i = 3,
                // a draw of 10 gives 10 % 4 = 2, which swaps items 2 and 3.
                int randomInd = ((random.NextInt() & int.MaxValue) % (i + 1));
                T temp = array[randomInd];
                array[randomInd] = array[i];
                array[i] = temp;
            }
        }

        public static void Shuffle<T>(this IFFRandom random, System.Collections.Generic.List<T> array) {
            for (int i = array.Count - 1; i >= 1; --i) {
                int randomInd = ((random.NextInt() & int.MaxValue) % (i + 1));
                T temp = array[randomInd];
                array[randomInd] = array[i];
                array[i] = temp;
            }
        }
    }

    public class FFSystemRandom : IFFRandom {
        System.Random m_Random;
        public FFSystemRandom(System.Random lRandom) {
            m_Random = lRandom;
        }

        public int NextInt() {
            return m_Random.Next();
        }
    }

    public class FFRandom128 : IFFRandom {
        public class SeedNotAcceptableException : System.Exception {
            protected string _Message;

            public SeedNotAcceptableException(string message) {
                _Message = message;
            }

            public override string Message {
                get {
                    return _Message;
                }
            }
        }

        int t;
        int x = 123456789;
        int y = 362436069;
        int z = 521288629;
        int w = 88675123;

        public FFRandom128() {
        }

        /// <summary>
        /// Each 8-character chunk is parsed as base 16, so chunks above 7FFFFFFF come back
        /// negative, e.g. FFFFFFFF becomes -1; a length other than 32 throws before any parsing
        /// starts.
        /// </summary>
        public void ReSeed(string hexhash) {
            if (hexhash.Length != 32) {
                throw new SeedNotAcceptableException("Seed hash must be 32 hex characters exactly");
            }
            int[] hash = new int[4];
            for (int i = 0; i < hash.Length; ++i) {
                hash[i] = System.Convert.ToInt32(hexhash.Substring(i * 8, 8), 16);
            }
            ReSeed(hash);
        }

        public void ReSeed(int[] hash) {
            if (hash.Length != 4) {
                throw new SeedNotAcceptableException("Seed hash must be 4 ints exactly");
            }
            // An all-zero state would make every later output zero.
            if (hash[0] == 0 && hash[1] == 0 && hash[2] == 0 && hash[3] == 0) {
                throw new SeedNotAcceptableException("Seed hash must be non zero");
            }
            x = hash[0];
            y = hash[1];
            z = hash[2];
            w = hash[3];
            t = 0;
        }

        public int NextInt() {
            t = (x ^ (x << 11));
            x = y; y = z; z = w;
            return w = (w ^ (w >> 19)) ^ (t ^ (t >> 8));
        }

        /// <summary>
        /// Splits one draw into four bytes, most significant first, e.g. 0x12345678 gives 0x12,
        /// 0x34, 0x56, 0x78.
        /// </summary>
        public byte[] NextAsBytes() {
            byte[] bytes = new byte[4];
            int nextInt = NextInt();
            bytes[0] = (byte)((nextInt >> 24) & 0xFF);
            bytes[1] = (byte)((nextInt >> 16) & 0xFF);
            bytes[2] = (byte)((nextInt >> 8) & 0xFF);
            bytes[3] = (byte)((nextInt >> 0) & 0xFF);
            return bytes;
        }

        /// <summary>
        /// Negative words print as two's-complement hex and each word is padded to 8 digits, so the
        /// result is 32 characters in the layout ReSeed(string) reads; t needs no export because
        /// NextInt overwrites it first.
        /// </summary>
        public string ExportSeedHash() {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            sb.Append(System.Convert.ToString(x, 16).PadLeft(8, '0'))
                .Append(System.Convert.ToString(y, 16).PadLeft(8, '0'))
                .Append(System.Convert.ToString(z, 16).PadLeft(8, '0'))
                .Append(System.Convert.ToString(w, 16).PadLeft(8, '0'));
            return sb.ToString();
        }
    }
}

namespace BrivaRo.Random {
    /// <summary>
    /// A source of random ints that the shuffles draw from.
    /// </summary>
    public interface IFFRandom {
        int NextInt();
    }
}
