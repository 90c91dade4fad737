/*
 * Stores a serializable object in PlayerPrefs by binary-formatting it and saving the bytes as a
 * Base64 string under the given key. Load reverses this, and it returns null when the key is
 * missing or holds an empty string.
 */
using UnityEngine;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
 
public class PlayerPrefsSerializer
{
	public static BinaryFormatter bf = new BinaryFormatter();
	
    public static void Save(string prefKey, object serializableObject)
    {
        MemoryStream memoryStream = new MemoryStream();
        bf.Serialize(memoryStream, serializableObject);
        string dataString = System.Convert.ToBase64String(memoryStream.ToArray());
        PlayerPrefs.SetString(prefKey, dataString);
    }
 
    public static object Load(string prefKey)
    {
        string dataString = PlayerPrefs.GetString(prefKey, string.Empty);
		if(dataString == string.Empty)
		{
			return null;
		}
        MemoryStream memoryStream = new MemoryStream(System.Convert.FromBase64String(dataString));
        return bf.Deserialize(memoryStream);
    } 
}
