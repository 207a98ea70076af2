// Stand-in for the XCrypt encryption library, which no registry serves. It holds only what the
// data library calls: atSimpleBase64 does real Base64 of the text's UTF-8 bytes.
using System;
using System.Text;

namespace XCrypt
{
	public class XCryptEngine
	{
		public enum AlgorithmType
		{
			atSimpleBase64
		}

		private AlgorithmType algorithm;

		public void InitializeEngine(AlgorithmType type)
		{
			algorithm = type;
		}

		public string Encrypt(string text)
		{
			return Convert.ToBase64String(Encoding.UTF8.GetBytes(text));
		}

		public string Decrypt(string text)
		{
			return Encoding.UTF8.GetString(Convert.FromBase64String(text));
		}
	}
}
