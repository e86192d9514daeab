// Stand-in for the LZMA helper plugin: byte arrays to and from the .lzma format (5 property
// bytes, the uncompressed length as 8 little-endian bytes, then the compressed data), handed on
// to SharpCompress.
using System;
using System.Buffers.Binary;
using System.IO;
using SharpCompress.Compressors.LZMA;

public static class LZMAtools
{
	public static byte[] CompressByteArrayToLZMAByteArray(byte[] data)
	{
		MemoryStream output = new MemoryStream();
		LzmaStream lzma = new LzmaStream(new LzmaEncoderProperties(), false, output);
		lzma.Write(data, 0, data.Length);
		byte[] properties = lzma.Properties;
		lzma.Dispose();
		byte[] body = output.ToArray();
		byte[] result = new byte[13 + body.Length];
		Array.Copy(properties, result, 5);
		BinaryPrimitives.WriteInt64LittleEndian(new Span<byte>(result, 5, 8), data.Length);
		Array.Copy(body, 0, result, 13, body.Length);
		return result;
	}

	public static byte[] DecompressLZMAByteArrayToByteArray(byte[] data)
	{
		byte[] properties = new byte[5];
		Array.Copy(data, properties, 5);
		long length = BinaryPrimitives.ReadInt64LittleEndian(new ReadOnlySpan<byte>(data, 5, 8));
		MemoryStream input = new MemoryStream(data, 13, data.Length - 13);
		LzmaStream lzma = new LzmaStream(properties, input, data.Length - 13, length);
		byte[] result = new byte[length];
		int read = 0;
		while (read < length)
		{
			int n = lzma.Read(result, read, (int)(length - read));
			if (n <= 0)
			{
				break;
			}
			read += n;
		}
		return result;
	}
}
