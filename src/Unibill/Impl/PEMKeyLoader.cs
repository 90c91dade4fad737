/*
 * Builds an RSA public-key provider from DER-encoded public key info, given as raw bytes or as
 * Base64 text. A BinaryReader walks the ASN.1 tags in order. It checks the 15-byte header against
 * SeqOID, skips the bit string and sequence headers, then reads the modulus and exponent integers
 * and imports them. Any unexpected tag returns null.
 */
using System;
using System.Security.Cryptography;
using System.IO;

namespace Unibill.Impl {

	public class PEMKeyLoader
	
	{
		// --- Private OID strings
		private static byte[] SeqOID = new byte[15] 		{0x30, 0x0D, 0x06, 0x09, 0x2A, 0x86, 0x48, 0x86, 0xF7, 0x0D, 0x01, 0x01, 0x01, 0x05, 0x00};

		/// <summary>
		/// Returns true only when both arrays have the same length and matching bytes at every
		/// position.
		/// </summary>
		private static bool CompareBytearrays(byte[]a, byte[]b)
		{
			if (a.Length != b.Length) return false; int i=0;
			foreach (byte c in a) { if (c != b[i]) return false; i++;}
			return true;
		}
		
		public static RSACryptoServiceProvider CryptoServiceProviderFromPublicKeyInfo(byte[] x509key)
		{
			byte[] keyblob;
			byte[] seq = new byte[15];
			
			// Temp
			byte bt = 0;
			ushort twobytes = 0;
			
			if (x509key == null || x509key.Length == 0) return null;
			
			
			// Memory stream for reading
			MemoryStream mem = new MemoryStream(x509key);
			BinaryReader binr = new BinaryReader(mem);	    
			//data read as little endian order (actual data order for Sequence is 30 81 9F)
			try
			{
				// Only long-form lengths of one byte (30 81) or two bytes (30 82) are accepted.
				// The length itself is skipped, not checked.
				twobytes = binr.ReadUInt16();
				if (twobytes == 0x8130)
				binr.ReadByte();
				else if (twobytes == 0x8230)
				binr.ReadInt16();
				else
				return null;
				
				seq = binr.ReadBytes(15); //read the Sequence OID
				if (!CompareBytearrays(seq, SeqOID)) //make sure Sequence for OID is correct
				return null;
				
				twobytes = binr.ReadUInt16();
				if (twobytes == 0x8103) //data read as little endian order (actual data order for Bit String is 03 81)
				binr.ReadByte();	//advance 1 byte
				else if (twobytes == 0x8203)
				binr.ReadInt16();	//advance 2 bytes
				else
				return null;
				
				// The first content byte of a bit string holds the count of unused bits, which
				// must be zero here.
				bt = binr.ReadByte();
				if (bt != 0x00)		//expect null byte next
				return null;
				
				twobytes = binr.ReadUInt16();
				if (twobytes == 0x8130) //data read as little endian order (actual data order for Sequence is 30 81)
				binr.ReadByte();	//advance 1 byte
				else if (twobytes == 0x8230)
				binr.ReadInt16();	//advance 2 bytes
				else
				return null;
				
				twobytes = binr.ReadUInt16();
				byte lowbyte = 0x00;
				byte highbyte = 0x00;
				
				// The modulus length comes from one byte (02 81 ll) or two big-endian bytes (02 82
				// hh ll). For example, 02 82 01 01 gives modsize 257.
				if (twobytes == 0x8102) //data read as little endian order (actual data order for Integer is 02 81)
				lowbyte = binr.ReadByte();	// read next bytes which is bytes in modulus
				else if (twobytes == 0x8202)
				{
					highbyte = binr.ReadByte();	//advance 2 bytes
					lowbyte = binr.ReadByte();
				}
				else
				return null;
        byte[] modint = { lowbyte, highbyte, 0x00, 0x00 };   //reverse byte order since asn.1 key uses big endian order
        int modsize = BitConverter.ToInt32(modint, 0);
				
				// A leading 0x00 only keeps the DER integer positive. Dropping it turns, say, 257
				// bytes into a 256-byte Modulus.
				int firstbyte = binr.PeekChar();
				if (firstbyte == 0x00)
				{	//if first byte (highest order) of modulus is zero, don't include it
					binr.ReadByte();	//skip this null byte
					modsize -= 1;	//reduce modulus buffer size by 1
				}
				
				keyblob = binr.ReadBytes(modsize);
				
				if (binr.ReadByte() != 0x02) 				//expect an Integer for the exponent data
				return null;
				// The exponent length must fit in a single short-form byte.
				int expbytes = (int)binr.ReadByte();		// should only need one byte for actual exponent data (for all useful values)         
        byte[] exponent = binr.ReadBytes(expbytes);
				
				// ------- create RSACryptoServiceProvider instance and initialize with public key -----
				RSACryptoServiceProvider RSA = new RSACryptoServiceProvider();
				RSAParameters RSAKeyInfo = new RSAParameters();
				RSAKeyInfo.Modulus = keyblob;
				RSAKeyInfo.Exponent = exponent;
				RSA.ImportParameters(RSAKeyInfo);
				
				return RSA;

			}
			finally
			{
				binr.Close();
			}
		}

		/// <summary>
		/// Malformed Base64 yields null instead of a FormatException. An empty string decodes to no
		/// bytes, which the byte overload also turns into null.
		/// </summary>
		public static RSACryptoServiceProvider CryptoServiceProviderFromPublicKeyInfo(string base64EncodedKey) {
			try {
                return CryptoServiceProviderFromPublicKeyInfo(Convert.FromBase64String(base64EncodedKey));
			}
			catch(FormatException) {
			}
			return null;
		}

	}
}
