// Stand-in for the 7-Zip LZMA SDK's LZMA helper (Compress/Decompress of .lzma streams: 5 property bytes, the 8-byte size, the data), done with SharpCompress's LZMA coder.
using System;
using System.IO;
using SharpCompress.Compressors.LZMA;

public static class LZMA
{
    public static void Compress(Stream inStream, Stream outStream, ICodeProgress progress)
    {
        MemoryStream data = new MemoryStream();
        long inSize = inStream.Length - inStream.Position;
        using (LzmaStream lzma = LzmaStream.Create(new LzmaEncoderProperties(), false, data))
        {
            inStream.CopyTo(lzma);
            outStream.Write(lzma.Properties, 0, lzma.Properties.Length);
        }
        outStream.Write(BitConverter.GetBytes(inSize), 0, 8);
        byte[] bytes = data.ToArray();
        outStream.Write(bytes, 0, bytes.Length);
        // Progress is reported once, after coding; the SDK's encoder reports it while coding.
        if (progress != null) progress.SetProgress(inSize, bytes.Length);
    }

    public static void Decompress(Stream inStream, Stream outStream, ICodeProgress progress)
    {
        byte[] properties = new byte[5];
        inStream.ReadExactly(properties, 0, 5);
        byte[] size = new byte[8];
        inStream.ReadExactly(size, 0, 8);
        long outSize = BitConverter.ToInt64(size, 0);
        Decoder decoder = new Decoder();
        decoder.SetDecoderProperties(properties);
        decoder.Code(inStream, outStream, inStream.Length - inStream.Position, outSize, progress);
    }
}
