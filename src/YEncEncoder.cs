using System;
using System.Security.Cryptography;

namespace GuduSoft.ppforvs
{
    /// <summary>
    /// The yEnc encoding as a CryptoStream transform: each byte plus 42, modulo 256; the critical
    /// bytes NUL, LF, CR and '=' are written as '=' followed by that result plus 64. One input byte
    /// a block, so every byte is passed on as it is written. It encodes only.
    /// </summary>
    class YEncEncoder : ICryptoTransform
    {
        public int InputBlockSize { get { return 1; } }
        public int OutputBlockSize { get { return 2; } }
        public bool CanTransformMultipleBlocks { get { return true; } }
        public bool CanReuseTransform { get { return true; } }

        public int TransformBlock(byte[] inputBuffer, int inputOffset, int inputCount, byte[] outputBuffer, int outputOffset)
        {
            int written = 0;
            for (int i = inputOffset; i < inputOffset + inputCount; i++)
            {
                byte b = (byte)(inputBuffer[i] + 42);
                if (b == 0 || b == 10 || b == 13 || b == 61)
                {
                    outputBuffer[outputOffset + written++] = 61;
                    b = (byte)(b + 64);
                }
                outputBuffer[outputOffset + written++] = b;
            }
            return written;
        }

        public byte[] TransformFinalBlock(byte[] inputBuffer, int inputOffset, int inputCount)
        {
            byte[] output = new byte[inputCount * 2];
            Array.Resize(ref output, TransformBlock(inputBuffer, inputOffset, inputCount, output, 0));
            return output;
        }

        public void Dispose()
        {
        }
    }
}
