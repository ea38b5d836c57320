using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Drawing.Imaging;

namespace Functions.Utilities
{
	/// <summary>
	///   Performs as an interface with the utilities .NET framework cryptographic library to
	///   provide standard encryption principles.
	/// </summary>
	/// <remarks>
	///   User must provide the encryption password, the source file and the detination file to write the
	///   encrypted data. Both source and destinationfiles can be the same.
	/// </remarks>
	public static class Utilities_FileEncryptor
	{
		#region Public Methods
		/// <summary>
		///   Method encrypts a file given various passed parameters.
		/// </summary>
		/// <param name="a_Username">Username password will map to.</param>
		/// <param name="a_Password">Encryption password used.</param>
		/// <param name="a_SourceFile">Source file to encrypt.</param>
		/// <param name="a_DestinationFile">Destination file, can be the same file as the source file.</param>
		/// <returns> A boolean result indicating success state whether the encryption worked.</returns>
		public static bool EncryptFile(string a_Username, string a_Password, string a_SourceFile, string a_DestinationFile)
		{
			if (string.IsNullOrEmpty(a_Username)) throw new ArgumentNullException("a_Username");
			if (string.IsNullOrEmpty(a_Password)) throw new ArgumentNullException("a_Password");
			if (string.IsNullOrEmpty(a_SourceFile)) throw new ArgumentNullException("a_SourceFile");
			if (string.IsNullOrEmpty(a_DestinationFile)) throw new ArgumentNullException("a_DestinationFile");
			if (File.Exists(a_SourceFile) == false) throw new FileNotFoundException("File not found", a_SourceFile);

			bool result = false;

			// Username and Password passed must be
			// at least 6 characters long combined.
			if (a_Username.Length + a_Password.Length < 6)
			{
				Console.WriteLine("Invalid parameters - cannot perform requested action");
				return result;
			}

			// Perform Encryption:
			// 1. Generate key and ivector
			// 2. Add signature to the destination file
			// 3. Write the encrypted file to the specified location

			// Catch exceptions such as network unavailability or privilege escalations.
			try
			{
				// Read file from location
				FileStream SourceStream = File.OpenRead(a_SourceFile);
				MemoryStream SourceMemoryStream = new MemoryStream();
				SourceMemoryStream.SetLength(SourceStream.Length);
				SourceStream.Read(SourceMemoryStream.GetBuffer(), 0, (int)SourceStream.Length);
				SourceMemoryStream.Flush();
				SourceStream.Close();

				// Create destination stream
				FileStream DestinationStream = new FileStream(a_DestinationFile, FileMode.Create);    // For writing the encryption bytes

				// Write signature to destination
				WriteSignature(DestinationStream, GenerateSignature());

				// Generate key and ivector based on username and password
				// then encrypt
				byte[] key = GenerateKey(a_Username, a_Password);
				byte[] IVector = GenerateIV(a_Username, a_Password);
				RijndaelManaged RMCrypto = new RijndaelManaged();
				RMCrypto.Padding = PaddingMode.Zeros;

				// Create encryptor and perform encryption
				ICryptoTransform Encryptor = RMCrypto.CreateEncryptor(key, IVector);
				CryptoStream CryptStream = new CryptoStream(DestinationStream, Encryptor, CryptoStreamMode.Write);

				// Perform encryption reading 4096 bytes (4k) at a time
				var Buffer = new byte[4096];
				int Counter = 0;
				int Length = (int)SourceMemoryStream.Length;
				while (Counter < Length)
				{
					int NoOfBytesRead = SourceMemoryStream.Read(Buffer, 0, Buffer.Length);
					if (NoOfBytesRead == 0 && Counter == 0)
					{
						Console.WriteLine("No read");
						break;
					}
					CryptStream.Write(Buffer, 0, NoOfBytesRead);
					Counter = Counter + NoOfBytesRead;
				}

				CryptStream.FlushFinalBlock();
				CryptStream.Close();

				// Close down streams
				DestinationStream.Close();
				SourceMemoryStream.Close();
				result = true;
			}
			catch (Exception e)
			{
				Console.WriteLine(e.Message);
			}
			return result;
		}

		/// <summary>
		///   Method decrypts a given file based on the username and password used to encrypt it.
		/// </summary>
		/// <param name="a_Username">Username used to apply same password.</param>
		/// <param name="a_Password">Encryption password used.</param>
		/// <param name="a_SourceFile">Source file to decrypt.</param>
		/// <param name="a_DestinationFile">Destination file to write contents too.</param>
		/// <returns>A boolean result indicating success state of decryption.</returns>
		public static bool DecryptFile(string a_Username, string a_Password, string a_SourceFile, string a_DestinationFile)
		{
			// Some basic error checking
			// 1. Params not null/empty
			// 2. Files exist
			if (string.IsNullOrEmpty(a_Username)) throw new ArgumentNullException("a_Username");
			if (string.IsNullOrEmpty(a_Password)) throw new ArgumentNullException("a_Password");
			if (string.IsNullOrEmpty(a_SourceFile)) throw new ArgumentNullException("a_SourceFile");
			if (string.IsNullOrEmpty(a_DestinationFile)) throw new ArgumentNullException("a_DestinationFile");
			if (File.Exists(a_SourceFile) == false) throw new FileNotFoundException("File not found", a_SourceFile);

			bool result = false;
			var srcFile = new FileInfo(a_SourceFile);
			FileStream DecryptSource;
			byte[] signature = GenerateSignature();

			// Username and Password passed must be
			// at least 6 characters long combined.
			if (a_Username.Length + a_Password.Length < 6)
			{
				Console.WriteLine("Invalid parameters - cannot perform requested action");
				return result;
			}

			// Check source file
			if (!srcFile.Exists)
			{
				Console.WriteLine("Cannot perform decryption: File " + a_SourceFile + " does not exist.");
				return result;       // file doesn't exist
			}
			if (srcFile.Length > int.MaxValue)
			{
				// File is larger than 2GB
				Console.WriteLine("This decryption method can only handle files up to 2GB in size.");
				return result;
			}

			try
			{
				// Read file contents
				DecryptSource = new FileStream(a_SourceFile, FileMode.Open, FileAccess.Read);
			}
			catch (Exception e)
			{
				Console.WriteLine(e.Message + "Cannot perform decryption");
				return result;
			}
			// Verify file has signature
			if (!VerifySignature(DecryptSource, signature))
			{
				Console.WriteLine("Invalid signature - file was not encrypted using this program");
				return result;
			}

			// Perform Decryption:
			// 1. Generate key and ivector
			// 2. Remove signature from the destination file
			// 3. Write the decrypted file to the specified location

			// try block for exceptions
			try
			{
				// Generate key and ivector based on username and password
				// then decrypt
				byte[] key = GenerateKey(a_Username, a_Password);
				byte[] IVector = GenerateIV(a_Username, a_Password);
				var RMCrypto = new RijndaelManaged();
				RMCrypto.Padding = PaddingMode.Zeros;
				ICryptoTransform Decryptor = RMCrypto.CreateDecryptor(key, IVector);

				// Perform Decryption:
				var Decrypted = new byte[(int)srcFile.Length - signature.Length];
				DecryptSource.Position = signature.Length;
				DecryptSource.Read(Decrypted, 0, Decrypted.Length);
				var MemDecrypt = new MemoryStream(Decrypted);
				var Crypto = new CryptoStream(MemDecrypt, Decryptor, CryptoStreamMode.Read);

				// Create destination stream
				var buffer = new byte[4096];
				var dest = new FileStream(a_DestinationFile, FileMode.Create);
				int bytesRead;
				while ((bytesRead = Crypto.Read(buffer, 0, buffer.Length)) > 0)
				{
					dest.Write(buffer, 0, bytesRead);
				}

				// Close down
				MemDecrypt.Flush();
				MemDecrypt.Close();
				DecryptSource.Close();
				dest.Flush();
				dest.Close();
				result = true;
			}
			catch (Exception e)
			{
				Console.WriteLine(e.Message, "Error decrypting file");
				result = false;
			}
			return result;
		}
		#endregion

		#region Private Methods
			/// <summary>
			///   Method generates an encryption signature array.
			/// </summary>
			/// <returns>A byte[] array signature.</returns>
			private static byte[] GenerateSignature()
			{
				byte[] signature = new byte[]
					{ 123, 78, 99, 166, 0, 43, 244, 8, 5, 89, 239, 255, 45, 188, 7, 33 };
				return signature;
			}

			/// <summary>
			///   Method genrates a secret encryption key based on username and password combined.
			/// </summary>
			/// <param name="username">Username to generate the key.</param>
			/// <param name="password">Password value to generate the key.</param>
			/// <returns>A byte[] array key.</returns>
			private static byte[] GenerateKey(string username, string password)
			{
				MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
				StringBuilder key = new StringBuilder(username + password);

				// Swap first and every two pairs
				for (int i = 1; i < key.Length; i += 2)
				{
					char tmp = key[i - 1];
					key[i - 1] = key[i];
					key[i] = tmp;
				}

				// Get byte array
				Encoding enc = System.Text.Encoding.Unicode;
				byte[] buffer = enc.GetBytes(key.ToString());

				// Compute hash
				var bteArrHash = md5.ComputeHash(buffer);
				return bteArrHash;
			}

			/// <summary>
			///   Method generates an encryption vector array.
			/// </summary>
			/// <param name="username">Username to generate the value.</param>
			/// <param name="password">Password value to generate the value.</param>
			/// <returns>An encryption vector array.</returns>
			private static byte[] GenerateIV(string username, string password)
			{
				MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
				string IV = password + username;
				Encoding enc = Encoding.Unicode;
				byte[] buffer = enc.GetBytes(IV);
				byte[] retVal = md5.ComputeHash(buffer);
				return retVal;
			}

			/// <summary>
			///   Method writes the encryption signature to the destination stream.
			/// </summary>
			/// <param name="fOut">The destination stream.</param>
			/// <param name="signature">A byte[] array signature.</param>
			private static void WriteSignature(Stream fOut, byte[] signature)
			{
				fOut.Position = 0;
				fOut.Write(signature, 0, 16);
			}

			/// <summary>
			///   Method checks the supplied signature is the same as the writtem stream signature.
			/// </summary>
			/// <param name="fIn">The source stream.</param>
			/// <param name="signature">A byte[] array signature.</param>
			/// <returns>A boolean result indicating success state of the method.</returns>
			private static bool VerifySignature(Stream fIn, byte[] signature)
			{
				var x = new byte[16];
				fIn.Read(x, 0, 16);
				for (int i = 0; i < 16; i++)
				{
					if (x[i] != signature[i])
					{
						return false;
					}
				}
				fIn.Position = 0;
				return true;
			}
		#endregion
	} // end class
} // end namespace
