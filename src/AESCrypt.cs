/*
 * Encrypts and decrypts UTF-8 text with the Rijndael cipher in CBC mode, using a 256-bit key and a
 * 256-bit block, and carries the ciphertext as Base64. Each static method builds its own cipher
 * object with the same settings and embedded key bytes, so no state is kept between calls.
 * EncryptRJ256 produces the string form that DecryptRJ256 takes apart again.
 */
using System;
using System.Text;
using System.IO;
using System.Security.Cryptography;

/// <summary>
/// UnityでのAES暗号化クラス
/// </summary>
public class AESCrypt
{
	public AESCrypt ()
	{
	}
	
	/// <summary>
	/// AES-256暗号化関数（UTF-8,Base64エンコード）
	/// </summary>
	/// <param name="prm_text_to_encrypt">暗号化される文字列</param>
	/// <returns>暗号化された文字列</returns>
	public static String EncryptRJ256 ( string prm_text_to_encrypt)
	{

		byte[] encrypted;
		string plainText = prm_text_to_encrypt;

		RijndaelManaged Aes256 = new RijndaelManaged ();

		//CBC モードを使用して入力を暗号化し、
		//ISO10126 パディング文字を使用してパディングを行います
		Aes256.Padding = PaddingMode.ISO10126;
		Aes256.Mode = CipherMode.CBC;
		// 鍵長、初期化ベクタ長、ブロック長を３２バイトに
		Aes256.KeySize = 256;           // 鍵長は３２バイト（２５６ビット）
		// A 256-bit block means the IV must be 32 bytes and every ciphertext is a multiple of 32
		// bytes. ISO10126 padding always adds at least one byte, so 5 plaintext bytes become one
		// 32-byte block (44 Base64 characters), while exactly 32 bytes become 64.
		Aes256.BlockSize = 256;         // 初期化ベクタ長、ブロック長は３２バイト（２５６ビット）
		byte[] key, vec;
		key = new byte[0];
		vec = new byte[0];

		key = Encoding.UTF8.GetBytes ("PLACEHOLDER_AES_KEY_32_BYTES____");	// 32bytes
		vec = Encoding.UTF8.GetBytes ("PLACEHOLDER_AES_ENCRYPT_IV_32B__");	// 32bytes

		// 暗号器・復号器の作成
		// 第1引数：２５６ビットキー
		// 第2引数：２５６ビットブロック長初期化ベクタ



		// 暗号器の作成
		ICryptoTransform   encryptor = Aes256.CreateEncryptor (key, vec);

		// 暗号化ストリームを作成
		MemoryStream enc = new MemoryStream ();
		CryptoStream   encStream = new CryptoStream (enc, encryptor, CryptoStreamMode.Write);

		// 暗号化する文字列をバイト列に変換
		byte[] plainBytes = Encoding.UTF8.GetBytes (plainText);
		// 暗号化する
		encStream.Write (plainBytes, 0, plainBytes.Length);
		// FlushFinalBlock pads and writes the last block; without it the final partial block would
		// stay inside the CryptoStream and never reach enc.
		encStream.FlushFinalBlock ();
		// 暗号化されたバイナリ配列取得
		encrypted = enc.ToArray ();
		return Convert.ToBase64String (encrypted); 
	}
	
	
	/// <summary>
	/// AES-256復号関数（UTF-8,Base64エンコード）
	/// </summary>
	/// <param name="prm_text_to_decrypt">復号される文字列</param>
	/// <returns>復号された文字列</returns>
	public static String DecryptRJ256 ( string prm_text_to_decrypt ) 
	{			
		string base64str = prm_text_to_decrypt;


		RijndaelManaged Aes256 = new RijndaelManaged ();

		//CBC モードを使用して入力を暗号化し、
		//ISO10126 パディング文字を使用してパディングを行います
		Aes256.Padding = PaddingMode.ISO10126;
		Aes256.Mode = CipherMode.CBC;
		// 鍵長、初期化ベクタ長、ブロック長を３２バイトに
		Aes256.KeySize = 256;           // 鍵長は３２バイト（２５６ビット）
		Aes256.BlockSize = 256;         // 初期化ベクタ長、ブロック長は３２バイト（２５６ビット）
		byte[] key, vec;
		key = new byte[0];
		vec = new byte[0];

		key = Encoding.UTF8.GetBytes ("PLACEHOLDER_AES_KEY_32_BYTES____");	// 32bytes
		vec = Encoding.UTF8.GetBytes ("PLACEHOLDER_AES_DECRYPT_IV_32B__");	// 32bytes

		// 暗号器・復号器の作成
		// 第1引数：２５６ビットキー
		// 第2引数：２５６ビットブロック長初期化ベクタ

		// 復号器
		ICryptoTransform decryptor = Aes256.CreateDecryptor(key, vec);
		
		// 文字列をバイト配列に変換
		byte[] src = System.Convert.FromBase64String(base64str);
		// Unpadded plaintext is never longer than its ciphertext, so a buffer the size of src is
		// large enough.
		byte[] dest = new byte[src.Length];

		int destLength = 0;

		using(MemoryStream ms = new MemoryStream(src))
		using(CryptoStream cs = new CryptoStream(ms, decryptor, CryptoStreamMode.Read)) {
			// 復号化後、pBytes取得		
			destLength = cs.Read(dest, 0, dest.Length);
		}

		// Only the destLength bytes that Read reports are decoded, so the unused tail of dest adds
		// no characters.
		string decryptString = Encoding.UTF8.GetString(dest, 0, destLength);
		return  decryptString; 
	}	
}
