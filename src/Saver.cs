using System.IO;
using System;
using UnityEngine;
using System.Collections.Generic;

using System.Runtime.Serialization.Formatters.Binary;
using System.Runtime.Serialization;
using System.Reflection;

public  class Saver {
	public static string dirPath;
	public static string userFilePath;
	public static string ghostFilePath;

    public static void saveUserToFile(PlayerData data) {
		Debug.Log("Saving User... "+dirPath);
		saveToFile(userFilePath, data);
    }
    public static void saveGhostToFile(Dictionary<string, float[]> data) {
		Debug.Log("Saving Ghosts... "+dirPath);
		saveToFile(ghostFilePath, data);
    }

    public static PlayerData loadUserFromFile() {
		if (dirPath == null)
			initPath();
		PlayerData data = (PlayerData)loadFromFile(userFilePath);
        if (data == null) data = new PlayerData();
        return data;
		
    }
    public static Dictionary<string, float[]> loadGhostFromFile() {
		if (dirPath == null)
			initPath();
		Dictionary<string, float[]> data = (Dictionary<string, float[]>)loadFromFile(ghostFilePath);
        if (data == null) data = new Dictionary<string, float[]>();
        return data;
    }

    public static void saveToFile(string file, object data) {
        try {
            if (!Directory.Exists(dirPath))
                Directory.CreateDirectory(dirPath);
			
			using (Stream stream = File.Open(file, FileMode.Create)) {
				BinaryFormatter bformatter = new BinaryFormatter();
				bformatter.Binder = new VersionDeserializationBinder();

				bformatter.Serialize(stream, data );
			}
        }catch(Exception e){
			Debug.Log(e);
		}
    }

    private static object loadFromFile(string file) {
		Debug.Log("Loading Data..."+dirPath);
        if (!File.Exists(file))  {
			Debug.Log("No data file! "+file);
            return null;
        }
        object data = null;
        try {
            using (Stream stream = File.Open(file, FileMode.Open)) {
                BinaryFormatter bformatter = new BinaryFormatter();
                bformatter.Binder = new VersionDeserializationBinder();

                data = bformatter.Deserialize(stream);
            }
        }catch(Exception e){ 
			Debug.Log(e);
		}
        return data;
    }
	
	static void initPath()
	{
		string COMPANY_NAME = "com";
		
#if	UNITY_IOS
			dirPath = Application.persistentDataPath;
#else
			dirPath  = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal).Replace("\\","/");
		if(Globals.dv){
			dirPath += "/My Games/SlowdriveDemo/";
		}else{
			dirPath += "/My Games/Slowdrive/";
		}
		if(dirPath.IndexOf(COMPANY_NAME)!= -1)
		dirPath = dirPath.Substring(0,dirPath.IndexOf(COMPANY_NAME)) + "com.solletor"; 
#endif
		
		userFilePath = dirPath+"/SlowUserData.sd";
		ghostFilePath = dirPath+"/SlowGhostData.sd";
	}
}

public sealed class VersionDeserializationBinder : SerializationBinder 
{ 
    // What the save files hold: the player's data and the ghosts, with the types inside them.
    static readonly HashSet<System.Type> savedTypes = getSavedTypes();

    static HashSet<System.Type> getSavedTypes()
    {
        HashSet<System.Type> types = new HashSet<System.Type> { typeof(PlayerData), typeof(Result), System.Type.GetType("System.Collections.Generic.GenericEqualityComparer`1[System.String]") };
        foreach (System.Type value in new System.Type[] { typeof(Result), typeof(float), typeof(bool), typeof(int), typeof(float[]) })
        {
            types.Add(typeof(Dictionary<,>).MakeGenericType(typeof(string), value));
            types.Add(typeof(KeyValuePair<,>).MakeGenericType(typeof(string), value));
        }
        return types;
    }

    public override System.Type BindToType( string assemblyName, string typeName )
    { 
        if ( !string.IsNullOrEmpty( assemblyName ) && !string.IsNullOrEmpty( typeName ) ) 
        { 
            System.Type typeToDeserialize = null; 
            string savedAssemblyName = assemblyName;
  
            assemblyName = Assembly.GetExecutingAssembly().FullName; 
  
            // The following line of code returns the type: the game's own from this assembly, the
            // rest from the assembly the file names.
            typeToDeserialize = System.Type.GetType( string.Format( "{0}, {1}", typeName, assemblyName ) )
                ?? System.Type.GetType( string.Format( "{0}, {1}", typeName, savedAssemblyName ) ); 
            // Any other type is refused, so a save file replaced from outside makes nothing else.
            if ( !savedTypes.Contains( typeToDeserialize ) )
                throw new SerializationException( "Not a type of the save files: " + typeName );
  
            return typeToDeserialize; 
        } 
  
        return null; 
    } 
}
