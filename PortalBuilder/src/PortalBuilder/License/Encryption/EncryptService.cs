/*
 * Encrypts and decrypts whole files with Rijndael, deriving the key and IV from the file's own
 * name plus a fixed salt. EncryptToFile and DecryptFile pass only the name part of the path to the
 * private helpers, so a file decrypts only under the same name it was written with.
 */
namespace PortalBuilder.License.Encryption
{
	using System.Security.Cryptography;
	using PortalBuilder.Base;
	using System.IO;

	internal class EncryptService : AbstractService
	{
		#region Definitions

		private static string sPassword = "<PASSWORD>";
		/// <summary>
		/// Salt shared by Encrypt and Decrypt; it must stay byte-for-byte identical or files
		/// already written can no longer be read.
		/// </summary>
		private static byte[] bPassword = System.Text.Encoding.ASCII.GetBytes("<SALT>");

		#endregion

		#region Constructors

		public EncryptService()
		{
		}

		#endregion

		#region Methods

		public void EncryptToFile(byte[] clearData ,string fileName)
		{
			// Only the name is used, so moving the file to another folder keeps it readable but
			// renaming it does not.
			byte[] encryptedData = Encrypt(clearData,Path.GetFileName(fileName));
			FileStream fsEncrypt = new FileStream(fileName, FileMode.Create, FileAccess.Write);
			fsEncrypt.Write(encryptedData, 0, encryptedData.Length);
			fsEncrypt.Close();
		}

		public byte[] DecryptFile(string fileName)
		{
			FileStream fsEncrypt = new FileStream(fileName, FileMode.Open, FileAccess.Read);
			byte[] fileData = new byte[(int)fsEncrypt.Length];
			fsEncrypt.Read(fileData, 0, (int)fsEncrypt.Length);

			byte[] clearData = null;

			clearData = Decrypt(fileData,Path.GetFileName(fileName));
			fsEncrypt.Close();

			return clearData;
		}

		#endregion

		#region Private Methods
		private byte[] Encrypt(byte[] clearData, string Password)
		{
			MemoryStream ms = new MemoryStream();
			PasswordDeriveBytes pdb = new PasswordDeriveBytes(Password, bPassword);
			Rijndael alg = Rijndael.Create();
			// Both helpers draw 32 bytes for a 256-bit key, then the next 16 bytes for the IV,
			// which matches Rijndael's default 128-bit block; the order of the two GetBytes calls
			// must match on both sides.
			alg.Key = pdb.GetBytes(32);
			alg.IV = pdb.GetBytes(16);
			CryptoStream cs = new CryptoStream(ms, alg.CreateEncryptor(),CryptoStreamMode.Write);
			cs.Write(clearData, 0, clearData.Length);
			cs.Close();
			byte[] encryptedData = ms.ToArray();
			return encryptedData;
		}

		private byte[] Decrypt(byte[] cipherData, string Password)
		{
			MemoryStream ms = new MemoryStream();
			PasswordDeriveBytes pdb = new PasswordDeriveBytes(Password, bPassword);
			Rijndael alg = Rijndael.Create();
			alg.Key = pdb.GetBytes(32);
			alg.IV = pdb.GetBytes(16);
			// The decryptor also writes into the memory stream; Close flushes the final padded
			// block, so ToArray must come after it.
			CryptoStream cs = new CryptoStream(ms, alg.CreateDecryptor(),CryptoStreamMode.Write);
			cs.Write(cipherData, 0, cipherData.Length);
			cs.Close();
			byte[] decryptedData = ms.ToArray();
			return decryptedData;
		}

		#endregion
	}
}
