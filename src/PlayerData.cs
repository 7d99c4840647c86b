/*
 * Keeps player progress and options on one object that survives scene loads, reached through the
 * static persistentData. Start resets the name, rating and unlock lists, then load copies each
 * field back from plrData.dat in the persistent data path and adds a starter car and track if none
 * are unlocked. save writes the same subset through a PlayerSave, and it runs on application quit.
 * Reading goes through SaveBinder. Fields such as nextScene, earnedCoins and the single-race
 * settings are not saved.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;

public class PlayerData : MonoBehaviour {
	
	/// <summary>
	/// Assigned in Start, not Awake, so it stays null until this object's Start runs; other scripts
	/// test it before use.
	/// </summary>
	public static PlayerData persistentData;
	public string nextScene;
	public bool flagLM;
	public bool flagMSGC;
	public int earnedCoins;
	public bool IsSingleRace;
	public int SRLaps = 5;
	public int SRDiff = 1;
	public bool IsQualifying;
	public string playerName;
	public careerLeague league;
	public string teamName;
	public int Rating;
	public float tuPower = 0f;
	public float tuBrakes = 0f;
	public float tuHandle = 0f;
	public int teamMoney = 100;
	public int coins = 200;
	public List<string> uCars = new List<string>();
	public List<string> uTracks = new List<string>();
	public List<careerTeam> srGrid = new List<careerTeam>();
	public string srPlayerCar;

	public float optMusic = 0.5f;
	public bool optDmg = false;
	public bool optDust = false;
	public bool OptSingleRaceQualify = true;

	public int adCount;
	public int loadCount;

	void Awake ()
	{
		DontDestroyOnLoad (this.gameObject);
	}
	
	// Use this for initialization
	void Start ()
	{
		persistentData = this;
		Rating = 0;
		playerName = "Player";
		// Fresh lists replace any inspector values, so without a save file they stay empty until
		// load adds the defaults.
		uCars = new List<string> ();
		uTracks = new List<string> ();

		// Writes the default only when the key is absent, so a chosen control type is kept.
		if (!PlayerPrefs.HasKey ("MobileControlType")) {
			PlayerPrefs.SetString ("MobileControlType", "Touch");
		}

		load ();
	}

	void OnApplicationQuit ()
	{
		save ();
	}

	public void save ()
	{
		BinaryFormatter bf = new BinaryFormatter ();
		// File.Create overwrites the previous save on every call.
		FileStream file = File.Create (Application.persistentDataPath + Path.DirectorySeparatorChar + "plrData.dat");
		PlayerSave plrSave = new PlayerSave ();
		plrSave.svdLeague = league;
		plrSave.svdPlayerName = playerName;
		plrSave.svdRating = Rating;
		plrSave.svdTuPower = tuPower;
		plrSave.svdTuBrakes = tuBrakes;
		plrSave.svdTuHandle = tuHandle;
		plrSave.svdTeamMoney = teamMoney;
		plrSave.svdCoins = coins;
		// The lists themselves go into plrSave and are serialized with their contents at this
		// moment.
		plrSave.svdUCars = uCars;
		plrSave.svdUTracks = uTracks;
		plrSave.svdOptMusic = optMusic;
		plrSave.svdOptDust = optDust;
		plrSave.svdOptDmg = optDmg;
		bf.Serialize (file, plrSave);
		file.Close ();
	}

	public void load() {
		if (File.Exists (Application.persistentDataPath + Path.DirectorySeparatorChar + "plrData.dat")) {
			FileStream file = File.Open (Application.persistentDataPath + Path.DirectorySeparatorChar + "plrData.dat", FileMode.Open);
			PlayerSave plrSave = null;

			try
			{
				BinaryFormatter bf = new BinaryFormatter ();
				bf.Binder = new SaveBinder ();
				plrSave = (PlayerSave)bf.Deserialize (file); 
			}
			catch(SerializationException e) {
				System.Console.WriteLine("Failed to deserialize. Reason: " + e.Message);
				// Rethrowing means an unreadable save or a type the binder rejects stops load
				// instead of falling back to defaults; finally still closes the file.
				throw;
			}
			finally 
			{
				file.Close ();
			}
			
			if (plrSave != null) {

				league = plrSave.svdLeague;
				playerName = plrSave.svdPlayerName;
				Rating = plrSave.svdRating;
				tuPower = plrSave.svdTuPower;
				tuBrakes = plrSave.svdTuBrakes;
				tuHandle = plrSave.svdTuHandle;
				teamMoney = plrSave.svdTeamMoney;
				coins = plrSave.svdCoins;
				uCars = plrSave.svdUCars;
				uTracks = plrSave.svdUTracks;
				optMusic = plrSave.svdOptMusic;
				optDmg = plrSave.svdOptDmg;
				optDust = plrSave.svdOptDust;
			}
		} else {
			// With no save, only league and the options are reset; coins, money and tuning keep
			// their current field values.
			league = null;
			optMusic = 0.5f;
			optDmg = false;
			optDust = false;
		}

		//buying default cars and track in case user have no data.
		if (uCars.Count == 0) {
			uCars.Add ("Type1_11");
		}
		
		if (uTracks.Count == 0) {
			uTracks.Add ("test1");
		}

	}

	/// <summary>
	/// The formatter calls BindToType for every type named in the stream. Types from this assembly,
	/// such as PlayerSave or careerLeague, resolve directly. Generic List types from the core
	/// library also resolve, for example List`1[[System.String, mscorlib, ...]]. Every other type
	/// throws.
	/// </summary>
	sealed class SaveBinder : SerializationBinder {

		public override Type BindToType (string assemblyName, string typeName)
		{
			Assembly own = typeof(PlayerData).Assembly;
			// Reduces the full assembly name to its simple name, so differing version or culture
			// parts still match.
			string simpleName = new AssemblyName (assemblyName).Name;
			if (simpleName == own.GetName ().Name) {
				return own.GetType (typeName, true);
			}
			// BinaryFormatter names the core library "mscorlib" in the file, whatever the runtime calls it.
			if ((simpleName == typeof(object).Assembly.GetName ().Name || simpleName == "mscorlib")
				&& typeName.StartsWith ("System.Collections.Generic.List`1[[", StringComparison.Ordinal)) {
				// Rejoins type and assembly names so Type.GetType can load the list together with
				// its element type argument.
				return Type.GetType (typeName + ", " + assemblyName, true);
			}
			throw new SerializationException ("Type not allowed in save data: " + typeName);
		}
	}

	/// <summary>
	/// Field names form the stored layout, and careerLeague must itself be serializable for save to
	/// succeed.
	/// </summary>
	[Serializable]
	class PlayerSave {

		public careerLeague svdLeague;
		public string svdPlayerName;
		public int svdRating;
		public float svdTuPower;
		public float svdTuBrakes;
		public float svdTuHandle;
		public int svdTeamMoney;
		public int svdCoins;
		public List<string> svdUCars;
		public List<string> svdUTracks;
		public float svdOptMusic;
		public bool svdOptDust;
		public bool svdOptDmg;

	}


}
