/*
 * Hashes a string's UTF-8 bytes with MD5 and returns the digest as lowercase hexadecimal text.
 * updatedata uses the static Md5Sum when it builds request URLs.
 */
using UnityEngine;
using System;
using System.Text;
using System.Security.Cryptography;

public class MD5 : MonoBehaviour
{
	public MD5(){
	}

	static public string Md5Sum(string strToEncrypt)
	{
		UTF8Encoding ue = new UTF8Encoding();
		byte[] bytes = ue.GetBytes(strToEncrypt);
		
		// hash bytes
		MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
		byte[] hashBytes = md5.ComputeHash(bytes);
		
		// Convert the hash bytes to a string (base 16)
		string hashString = "";
		
		for (int i = 0; i < hashBytes.Length; i++)
		{
			// Each byte is padded to two digits, so 0x0a becomes "0a" rather than "a". The 16
			// digest bytes therefore always give 32 characters.
			hashString += System.Convert.ToString(hashBytes[i], 16).PadLeft(2, '0');
		}
		
		return hashString.PadLeft(32, '0');
	}


	/// <summary>
	/// When attached to an object, logs one sample hash at start-up.
	/// </summary>
	void Start() {
		Debug.Log(MD5.Md5Sum("12345SALT_PLACEHOLDER"));
	}
	

	// Update is called once per frame
	void Update () {
	
	}
}
