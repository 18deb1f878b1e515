/*
 * A lazily created shared wrapper whose Load passes the path straight to Unity's Resources.Load
 * and returns its result.
 */
using UnityEngine;

public class AssetManager
{
	private static AssetManager _instance;

	public AssetManager() {
		Trace.Log("NEW " + "ASSET" + " MANAGER");
	}

	public static AssetManager Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new AssetManager();
			}

			return _instance;
		}
	}

	public Object Load(string path) {
		return Resources.Load(path);
	}
}
