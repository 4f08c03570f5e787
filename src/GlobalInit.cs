/*
 * Holds game-wide state in static members. Setting and GameState wrap PlayerPrefs integer keys;
 * most are read once into nullable static caches and written through on every set. Setting also
 * derives size values from the screen and picks a system language. CarStates lists each car's easy
 * and normal mission conditions in a fixed order. The rank methods build keys from a car name, an
 * optional "_easy_" infix and a 1-based mission number, and they store, total, reset and repair
 * star ranks. checkLock chains cars by array position, a JPG cache under
 * Application.persistentDataPath saves and reloads downloaded textures, and two logging helpers
 * add query parameters to a URL the caller passes in.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// Being static, every member lasts for the whole app session and is shared by all callers. The
/// lazily filled caches below use no locking.
/// </summary>
public static class GlobalInit
{
	/// <summary>
	/// Each cached property follows one pattern: its int? stays null until the first get, which
	/// reads PlayerPrefs, and every set writes PlayerPrefs and the cache together. A value written
	/// to the same key elsewhere is not seen after the first read.
	/// </summary>
	public class Setting
	{
		private static int? sound;
		private static int? music;
		private static int? mirrorHud;
		private static int? inputHud;
		private static int? quality;
		private static int? autoReverse;
		//
		private static int? sysMem;
		private static bool? isHD;
		private static Dictionary<string, int> dk;
		//
		private static string language = null;
		
		#region FREE ACCESS
		
		public static int Sound
		{
			get
			{
				if(!sound.HasValue){
					// A missing key yields PlayerPrefs' default of 0, which is then cached like
					// any stored value.
					sound = PlayerPrefs.GetInt("SettingsSound");
				}
				return sound.Value;
			}
			set
			{
				// PlayerPrefs is written first and the cache second, so the next get returns value
				// without reading PlayerPrefs again.
				PlayerPrefs.SetInt("SettingsSound", value); sound = value;
			}
		}
		public static int Music
		{
			get
			{
				if(!music.HasValue){
					music = PlayerPrefs.GetInt("SettingsMusic");
				}
				return music.Value;
			}
			set
			{
				PlayerPrefs.SetInt("SettingsMusic", value); music = value;
			}
		}
		public static int MirrorHud
		{
			get
			{
				if(!mirrorHud.HasValue){
					mirrorHud = PlayerPrefs.GetInt("SettingsMH");
				}
				return mirrorHud.Value;
			}
			set
			{
				PlayerPrefs.SetInt("SettingsMH", value); mirrorHud = value;
			}
		}
		public static int InputHud
		{
			get
			{
				if(!inputHud.HasValue){
					inputHud = PlayerPrefs.GetInt("SettingsInput");
				}
				return inputHud.Value;
			}
			set
			{
				PlayerPrefs.SetInt("SettingsInput", value); inputHud = value;
			}
		}
		public static int Quality
		{
			get
			{
				if(!quality.HasValue){
					quality = PlayerPrefs.GetInt("SettingsQuality");
				}
				return quality.Value;
			}
			set
			{
				PlayerPrefs.SetInt("SettingsQuality", value); quality = value;
			}
		}
		public static int AutoReverse
		{
			get
			{
				if(!autoReverse.HasValue){
					autoReverse = PlayerPrefs.GetInt("SettingsAutoRev");
				}
				return autoReverse.Value;
			}
			set
			{
				PlayerPrefs.SetInt("SettingsAutoRev", value); autoReverse = value;
			}
		}
		
		/// <summary>
		/// Not cached: every get reads PlayerPrefs, and an absent key reads as 0, the middle of the
		/// allowed range.
		/// </summary>
		public static int ControlButtonSize
		{
			get
			{
				if(!PlayerPrefs.HasKey("sys_conBSize")){
					return 0;
				}
				return PlayerPrefs.GetInt("sys_conBSize");
			}
			set
			{
				// Out-of-range input is clamped, not rejected: setting 10 stores 6 and setting -9
				// stores -6.
				PlayerPrefs.SetInt("sys_conBSize", Mathf.Clamp(value, -6, 6));
			}
		}
		public static int ControlWheelSize
		{
			get
			{
				if(!PlayerPrefs.HasKey("sys_conWSize")){
					return 0;
				}
				return PlayerPrefs.GetInt("sys_conWSize");
			}
			set
			{
				// The range is wider than for the button size, -8 to 8, so setting 12 stores 8 and
				// -20 stores -8.
				PlayerPrefs.SetInt("sys_conWSize", Mathf.Clamp(value, -8, 8));
			}
		}
		
		//[o----------]
		//-Device Info-
		public static int SysMem
		{
			get
			{
				if(!sysMem.HasValue){
					// Same lazy cache as above. Nothing here measures the device; it returns what
					// was last stored under sysValidMem, or 0 if nothing was ever set.
					sysMem = PlayerPrefs.GetInt("sysValidMem");
				}
				return sysMem.Value;
			}
			set
			{
				PlayerPrefs.SetInt("sysValidMem", value); sysMem = value;
			}
		}
		
		//render size
		public static bool IsHD
		{
			get{
				if(!isHD.HasValue){
					// Evaluated once per session from the longer screen side. At 1920x1080 the
					// longer side is 1920, which is at least 1350, so the result is true; 1280x720
					// gives false. Later resolution or orientation changes do not reset the cached
					// answer.
					isHD = (Mathf.Max(Screen.width, Screen.height) >= 1350);
				}
				return isHD.Value;
			}
		}
		
		//custom size
		public static float SizeMul
		{
			get
			{
				// Unlike IsHD, this is recomputed on every read and uses width plus height.
				// Example: 1280x720 sums to 2000, which falls in the 1880 band and returns 1.6.
				// 1920x1080 sums to 3000 and returns 2.15, and 2560x1440 sums to 4000 and returns
				// 2.7. Any sum below 1880 keeps 1.
				int sizeSum = Screen.width + Screen.height;
				float abstractSizeAmount = 1f;
				if(sizeSum >= 3300){
					abstractSizeAmount = 2.7f;
				}
				else if(sizeSum >= 2650){
					abstractSizeAmount = 2.15f;
				}
				else if(sizeSum >= 1880){
					abstractSizeAmount = 1.6f;
				}
				return abstractSizeAmount;
			}
		}
		
		//[o----------]
		//-Language API-
		public static string SysLang
		{
			get
			{
				if(string.IsNullOrEmpty(language)){
					// Only German and Russian map to themselves; every other system language falls
					// back to English. The answer is cached in language, so a system language
					// change during the session is not picked up.
					switch(Application.systemLanguage.ToString())
					{
					case "German": language = "German";
						break;
					case "Russian": language = "Russian";
						break;
					default: language = "English";
						break;
					}
				}
				return language;
			}
		}
		
		public static string SizeMode()
		{
			// The bands line up with SizeMul. A sum from 1880 to 2649 gives "md" (1.6), and 2650
			// and above gives "hd" (2.15 or 2.7). Sums from 1131 to 1879 and sums of 1130 or less
			// both return "ld", so "ld" covers every sum below 1880.
			int sizeSum = Screen.width + Screen.height;
			if(sizeSum > 1130 && sizeSum < 1880)
			{
				return "ld";
			}
			else if(sizeSum >= 1880 && sizeSum < 2650)
			{
				return "md";
			}
			else if(sizeSum >= 2650)
			{
				return "hd";
			}
			return "ld";
		}
		
		#endregion
	}
	
	//custom game state
	public class GameState
	{
		/// <summary>
		/// Same lazy PlayerPrefs cache pattern as Setting: each field is null until the first get
		/// and is updated on every set.
		/// </summary>
		private static int? loadCar;
		private static int? loadMission;
		private static int? loadAsEasy;
		private static int? vcnt;
		
		#region FREE ACCESS
		
		public static int LoadCar
		{
			get
			{
				if(!loadCar.HasValue){
					loadCar = PlayerPrefs.GetInt("GsLC");
				}
				return loadCar.Value;
			}
			set
			{
				PlayerPrefs.SetInt("GsLC", value); loadCar = value;
			}
		}
		public static int LoadMission
		{
			get
			{
				if(!loadMission.HasValue){
					loadMission = PlayerPrefs.GetInt("GsLM");
				}
				return loadMission.Value;
			}
			set
			{
				PlayerPrefs.SetInt("GsLM", value); loadMission = value;
			}
		}
		public static int LoadAsEasy
		{
			get
			{
				if(!loadAsEasy.HasValue){
					loadAsEasy = PlayerPrefs.GetInt("GsLE");
				}
				return loadAsEasy.Value;
			}
			set
			{
				PlayerPrefs.SetInt("GsLE", value); loadAsEasy = value;
			}
		}
		
		public static int VAC
		{
			get{
				if(!vcnt.HasValue){
					vcnt = PlayerPrefs.GetInt("sysVAC");
				}
				return vcnt.Value;
			}
			set{
				PlayerPrefs.SetInt("sysVAC", value); vcnt = value;
			}
		}
		
		//[o----------]
		//-Game Rules-
		
		public static int getRank(string car, int mission, bool easyMode)
		{
			// Key layout shared by every rank method: car name, then "_easy_" only in easy mode,
			// then the mission number with no separator. ("Compact", 3, true) gives
			// "Compact_easy_3" and ("Compact", 3, false) gives "Compact3". Callers must number
			// missions from 1 to match the keys built by the total, reset and check loops.
			String rankKey = car + (easyMode ? "_easy_" : "") + mission;
			if(PlayerPrefs.HasKey(rankKey))
			{
				return PlayerPrefs.GetInt(rankKey);
			}
			// Reading an absent rank also creates it as 0, so this getter writes to PlayerPrefs. A
			// stored value is returned unclamped and may be negative or above 3.
			PlayerPrefs.SetInt(rankKey, 0);
			return 0;
		}
		
		public static int getRankTotalBase(string car, bool easyMode)
		{
			int rankTotal = 0;
			
			// When no CarStates entry has this name, the index stays at 0. An unknown car is then
			// counted over Compact's mission lists while its own name is still used in the keys.
			// With duplicate names the last match wins, because the loop never stops early.
			int missionCarIndex = 0;
			for(int carIndex = 0; carIndex < GlobalInit.CarStates.Length; carIndex += 1)
			{
				if(car == GlobalInit.CarStates[carIndex].Name)
				{
					missionCarIndex = carIndex;
				}
			}
			
			if(easyMode)
			{
				for(int missionIndex = 0; missionIndex < GlobalInit.CarStates[missionCarIndex].MissionEasyConditions.Length; missionIndex += 1)
				{
					String rankKey = car + "_easy_" + (missionIndex + 1);
					if(PlayerPrefs.HasKey(rankKey))
					{
						// Each mission adds 0 to 3 whatever was stored, and missing keys add
						// nothing. Compact in easy mode therefore tops out at 12 missions times 3,
						// which is 36.
						rankTotal += Mathf.Clamp(PlayerPrefs.GetInt(rankKey), 0, 3);
					}
				}
				return rankTotal;
			}
			// Normal mode counts MissionConditions instead and builds keys without "_easy_". For
			// Compact that is 18 missions, so at most 54.
			for(int missionIndex = 0; missionIndex < GlobalInit.CarStates[missionCarIndex].MissionConditions.Length; missionIndex += 1)
			{
				String rankKey = car + (missionIndex + 1);
				if(PlayerPrefs.HasKey(rankKey))
				{
					rankTotal += Mathf.Clamp(PlayerPrefs.GetInt(rankKey), 0, 3);
				}
			}
			return rankTotal;
		}
		
		public static void setRank(string car, int mission, int setToRank, bool easyMode)
		{
			String rankKey = car + (easyMode ? "_easy_" : "") + mission;
			// The value is stored exactly as given. getRankTotalBase clamps it to 0..3 only when
			// summing.
			Debug.Log("[GlobalInit]: Set rank on key '" + rankKey + "' to '" + setToRank + "'.");
			PlayerPrefs.SetInt(rankKey, setToRank);
		}
		
		public static void setRankRESET()
		{
			// Overwrites every easy and normal rank key of every car with 0 and logs one warning
			// per key. That is 30 keys each for the first three cars and 24 each for the last two,
			// 138 in all.
			for(int carIndex = 0; carIndex < GlobalInit.CarStates.Length; carIndex += 1)
			{
				for(int missionIndex = 0; missionIndex < GlobalInit.CarStates[carIndex].MissionEasyConditions.Length; missionIndex += 1)
				{
					String rankKey = GlobalInit.CarStates[carIndex].Name + "_easy_" + (missionIndex + 1);
					PlayerPrefs.SetInt(rankKey, 0);
					Debug.LogWarning("[GlobalInit]: KEY: " + rankKey + " WAS RESET TO 0[UNPLAYED].");
				}
				for(int missionIndex = 0; missionIndex < GlobalInit.CarStates[carIndex].MissionConditions.Length; missionIndex += 1)
				{
					String rankKey = GlobalInit.CarStates[carIndex].Name + (missionIndex + 1);
					PlayerPrefs.SetInt(rankKey, 0);
					Debug.LogWarning("[GlobalInit]: KEY: " + rankKey + " WAS RESET TO 0[UNPLAYED].");
				}
			}
		}
		
		public static void checkUpdatedMissions()
		{
			// Unlike the reset, this writes 0 only to keys that are missing or negative and leaves
			// positive ranks alone. Afterwards every key in the table exists, so getRank no longer
			// has to create one.
			for(int carIndex = 0; carIndex < GlobalInit.CarStates.Length; carIndex += 1)
			{
				for(int missionIndex = 0; missionIndex < GlobalInit.CarStates[carIndex].MissionEasyConditions.Length; missionIndex += 1)
				{
					String rankKey = GlobalInit.CarStates[carIndex].Name + "_easy_" + (missionIndex + 1);
					if(!(PlayerPrefs.HasKey(rankKey)) || PlayerPrefs.GetInt(rankKey) < 0)
					{
						PlayerPrefs.SetInt(rankKey, 0);
						Debug.Log("Locked Mission fixed: " + rankKey);
					}
				}
				for(int missionIndex = 0; missionIndex < GlobalInit.CarStates[carIndex].MissionConditions.Length; missionIndex += 1)
				{
					String rankKey = GlobalInit.CarStates[carIndex].Name + (missionIndex + 1);
					if(!(PlayerPrefs.HasKey(rankKey)) || PlayerPrefs.GetInt(rankKey) < 0)
					{
						PlayerPrefs.SetInt(rankKey, 0);
						Debug.Log("Locked Mission fixed: " + rankKey);
					}
				}
			}
			Debug.LogWarning("[GlobalInit]: All missions checked.");
		}
		
		public static bool checkLock(int index)
		{
			// Index 0 is never locked. For a later index, the previous entry's easy and normal
			// stars are added and compared with this entry's requiredStars, so CarStates order
			// defines the unlock chain. Example: Elegant at index 1 needs 12, so Compact with 11
			// stars keeps it locked and 12 unlocks it. An index at or past CarStates.Length throws
			// IndexOutOfRangeException.
			if(index > 0)
			{
				int target = GlobalInit.CarStates[index].requiredStars;
				int previousCarStars = getRankTotalBase(GlobalInit.CarStates[index-1].Name, true) + getRankTotalBase(GlobalInit.CarStates[index-1].Name, false);
				return previousCarStars < target;
			}
			return false;
		}
		
		#endregion
	}
	
	//Global Game Requirements
	public static CarState[] CarStates = new CarState[]
	{
		new CarState {
			// Entry order matters, because checkLock pairs each entry with the one before it. Name
			// is the prefix of every rank key for this car, so after a rename the ranks saved
			// under the old name are no longer read.
			Name = "Compact",
			MissionEasyConditions = new MissionCondition[]
			{
				new MissionCondition {
					// Every car here has 12 easy entries, and each easy list grants more Lifes
					// than the same car's normal list (6 against 3 here). In every entry of this
					// table TimePerfect is below TimeGold, which is below TimeLimit.
					Lifes = 6,
					TimePerfect = 500,
					TimeGold = 600,
					TimeLimit = 1200
				},
				new MissionCondition {
					Lifes = 6,
					TimePerfect = 14,
					TimeGold = 18,
					TimeLimit = 1200
				},
				new MissionCondition {
					Lifes = 6,
					TimePerfect = 14,
					TimeGold = 18,
					TimeLimit = 1200
				},
				new MissionCondition {
					Lifes = 6,
					TimePerfect = 23,
					TimeGold = 28,
					TimeLimit = 1200
				},
				new MissionCondition {
					Lifes = 6,
					TimePerfect = 20,
					TimeGold = 25,
					TimeLimit = 1200
				},
				new MissionCondition {
					Lifes = 6,
					TimePerfect = 33,
					TimeGold = 40,
					TimeLimit = 1200
				},
				new MissionCondition {
					Lifes = 6,
					TimePerfect = 47,
					TimeGold = 57,
					TimeLimit = 1200
				},
				new MissionCondition {
					Lifes = 6,
					TimePerfect = 46,
					TimeGold = 55,
					TimeLimit = 1200
				},
				new MissionCondition {
					Lifes = 6,
					TimePerfect = 52,
					TimeGold = 60,
					TimeLimit = 1200
				},
				new MissionCondition {
					Lifes = 6,
					TimePerfect = 40,
					TimeGold = 47,
					TimeLimit = 1200
				},
				new MissionCondition {
					Lifes = 6,
					TimePerfect = 38,
					TimeGold = 55,
					TimeLimit = 1200
				},
				new MissionCondition {
					Lifes = 6,
					TimePerfect = 48,
					TimeGold = 58,
					TimeLimit = 1200
				}
			},
			MissionConditions = new MissionCondition[]
			{
				new MissionCondition {
					// The length of this list sets how many numbered keys getRankTotalBase,
					// setRankRESET and checkUpdatedMissions visit. Adding a nineteenth entry adds
					// the key Compact19 to all three.
					Lifes = 3,
					TimePerfect = 590,
					TimeGold = 595,
					TimeLimit = 1200
				},
				new MissionCondition {
					Lifes = 3,
					TimePerfect = 12,
					TimeGold = 17,
					TimeLimit = 1200
				},
				new MissionCondition {
					Lifes = 3,
					TimePerfect = 15,
					TimeGold = 30,
					TimeLimit = 1200
				},
				new MissionCondition {
					Lifes = 3,
					TimePerfect = 15,
					TimeGold = 30,
					TimeLimit = 1200
				},
				new MissionCondition {
					Lifes = 3,
					TimePerfect = 24,
					TimeGold = 45,
					TimeLimit = 1200
				},
				new MissionCondition {
					Lifes = 3,
					TimePerfect = 20,
					TimeGold = 40,
					TimeLimit = 1200
				},
				new MissionCondition {
					Lifes = 3,
					TimePerfect = 32,
					TimeGold = 60,
					TimeLimit = 1200
				},
				new MissionCondition {
					Lifes = 3,
					TimePerfect = 35,
					TimeGold = 60,
					TimeLimit = 1200
				},
				new MissionCondition {
					Lifes = 3,
					TimePerfect = 44,
					TimeGold = 60,
					TimeLimit = 1200
				},
				new MissionCondition {
					Lifes = 3,
					TimePerfect = 31,
					TimeGold = 60,
					TimeLimit = 1200
				},
				new MissionCondition {
					Lifes = 3,
					TimePerfect = 45,
					TimeGold = 90,
					TimeLimit = 1200
				},
				new MissionCondition {
					Lifes = 3,
					TimePerfect = 76,
					TimeGold = 106,
					TimeLimit = 1200
				},
				new MissionCondition {
					Lifes = 3,
					TimePerfect = 47,
					TimeGold = 57,
					TimeLimit = 1200
				},
				new MissionCondition {
					Lifes = 3,
					TimePerfect = 46,
					TimeGold = 58,
					TimeLimit = 1200
				},
				new MissionCondition {
					Lifes = 3,
					TimePerfect = 70,
					TimeGold = 100,
					TimeLimit = 1200
				},
				new MissionCondition {
					Lifes = 3,
					TimePerfect = 67,
					TimeGold = 112,
					TimeLimit = 1200
				},
				new MissionCondition {
					Lifes = 3,
					TimePerfect = 80,
					TimeGold = 106,
					TimeLimit = 1200
				},
				new MissionCondition {
					Lifes = 3,
					TimePerfect = 88,
					TimeGold = 115,
					TimeLimit = 1200
				}
			}
		},
		new CarState {
			Name = "Elegant",
			requiredStars = 12,
			MissionEasyConditions = new MissionCondition[]
			{
				new MissionCondition {
					// Elegant sits at index 1, so its requiredStars of 12 is checked against
					// Compact's combined easy and normal total, which can reach 90.
					Lifes = 6,
					TimePerfect = 14,
					TimeGold = 19,
					TimeLimit = 1200
				},
				new MissionCondition {
					Lifes = 6,
					TimePerfect = 19,
					TimeGold = 24,
					TimeLimit = 1200
				},
				new MissionCondition {
					Lifes = 6,
					TimePerfect = 19,
					TimeGold = 27,
					TimeLimit = 1200
				},
				new MissionCondition {
					Lifes = 6,
					TimePerfect = 28,
					TimeGold = 40,
					TimeLimit = 1200
				},
				new MissionCondition {
					Lifes = 6,
					TimePerfect = 45,
					TimeGold = 55,
					TimeLimit = 1200
				},
				new MissionCondition {
					Lifes = 6,
					TimePerfect = 45,
					TimeGold = 55,
					TimeLimit = 1200
				},
				new MissionCondition {
					Lifes = 6,
					TimePerfect = 35,
					TimeGold = 42,
					TimeLimit = 1200
				},
				new MissionCondition {
					Lifes = 6,
					TimePerfect = 40,
					TimeGold = 48,
					TimeLimit = 1200
				},
				new MissionCondition {
					Lifes = 6,
					TimePerfect = 58,
					TimeGold = 65,
					TimeLimit = 1200
				},
				new MissionCondition {
					Lifes = 6,
					TimePerfect = 39,
					TimeGold = 49,
					TimeLimit = 1200
				},
				new MissionCondition {
					Lifes = 6,
					TimePerfect = 37,
					TimeGold = 47,
					TimeLimit = 1200
				},
				new MissionCondition {
					Lifes = 6,
					TimePerfect = 55,
					TimeGold = 70,
					TimeLimit = 1200
				}
			},
			MissionConditions = new MissionCondition[]
			{
				new MissionCondition {
					// Eighteen normal missions, the same count as Compact, so Elegant's combined
					// total can also reach 90 stars.
					Lifes = 3,
					TimePerfect = 18,
					TimeGold = 24,
					TimeLimit = 1200
				},
				new MissionCondition {
					Lifes = 3,
					TimePerfect = 31,
					TimeGold = 40,
					TimeLimit = 1200
				},
				new MissionCondition {
					Lifes = 3,
					TimePerfect = 26,
					TimeGold = 34,
					TimeLimit = 1200
				},
				new MissionCondition {
					Lifes = 3,
					TimePerfect = 30,
					TimeGold = 38,
					TimeLimit = 1200
				},
				new MissionCondition {
					Lifes = 3,
					TimePerfect = 54,
					TimeGold = 66,
					TimeLimit = 1200
				},
				new MissionCondition {
					Lifes = 3,
					TimePerfect = 75,
					TimeGold = 90,
					TimeLimit = 1200
				},
				new MissionCondition {
					Lifes = 3,
					TimePerfect = 48,
					TimeGold = 58,
					TimeLimit = 1200
				},
				new MissionCondition {
					Lifes = 3,
					TimePerfect = 27,
					TimeGold = 37,
					TimeLimit = 1200
				},
				new MissionCondition {
					Lifes = 3,
					TimePerfect = 83,
					TimeGold = 95,
					TimeLimit = 1200
				},
				new MissionCondition {
					Lifes = 3,
					TimePerfect = 25,
					TimeGold = 35,
					TimeLimit = 1200
				},
				new MissionCondition {
					Lifes = 3,
					TimePerfect = 33,
					TimeGold = 43,
					TimeLimit = 1200
				},
				new MissionCondition {
					Lifes = 3,
					TimePerfect = 60,
					TimeGold = 72,
					TimeLimit = 1200
				},
				new MissionCondition {
					Lifes = 3,
					TimePerfect = 45,
					TimeGold = 60,
					TimeLimit = 1200
				},
				new MissionCondition {
					Lifes = 3,
					TimePerfect = 26,
					TimeGold = 36,
					TimeLimit = 1200
				},
				new MissionCondition {
					Lifes = 3,
					TimePerfect = 55,
					TimeGold = 70,
					TimeLimit = 1200
				},
				new MissionCondition {
					Lifes = 3,
					TimePerfect = 36,
					TimeGold = 46,
					TimeLimit = 1200
				},
				new MissionCondition {
					Lifes = 3,
					TimePerfect = 56,
					TimeGold = 70,
					TimeLimit = 1200
				},
				new MissionCondition {
					Lifes = 3,
					TimePerfect = 85,
					TimeGold = 110,
					TimeLimit = 1200
				}
			}
		},
		new CarState {
			Name = "Mountain",
			requiredStars = 9,
			MissionEasyConditions = new MissionCondition[]
			{
				new MissionCondition {
					// Mountain needs only 9 stars, taken from Elegant's combined total.
					Lifes = 6,
					TimePerfect = 15,
					TimeGold = 20,
					TimeLimit = 1200
				},
				new MissionCondition {
					Lifes = 6,
					TimePerfect = 17,
					TimeGold = 22,
					TimeLimit = 1200
				},
				new MissionCondition {
					Lifes = 6,
					TimePerfect = 38,
					TimeGold = 43,
					TimeLimit = 1200
				},
				new MissionCondition {
					Lifes = 6,
					TimePerfect = 40,
					TimeGold = 50,
					TimeLimit = 1200
				},
				new MissionCondition {
					Lifes = 6,
					TimePerfect = 48,
					TimeGold = 58,
					TimeLimit = 1200
				},
				new MissionCondition {
					Lifes = 6,
					TimePerfect = 36,
					TimeGold = 50,
					TimeLimit = 1200
				},
				new MissionCondition {
					Lifes = 6,
					TimePerfect = 60,
					TimeGold = 70,
					TimeLimit = 1200
				},
				new MissionCondition {
					Lifes = 6,
					TimePerfect = 30,
					TimeGold = 39,
					TimeLimit = 1200
				},
				new MissionCondition {
					Lifes = 6,
					TimePerfect = 70,
					TimeGold = 85,
					TimeLimit = 1200
				},
				new MissionCondition {
					Lifes = 6,
					TimePerfect = 75,
					TimeGold = 89,
					TimeLimit = 1200
				},
				new MissionCondition {
					Lifes = 6,
					TimePerfect = 52,
					TimeGold = 60,
					TimeLimit = 1200
				},
				new MissionCondition {
					Lifes = 6,
					TimePerfect = 64,
					TimeGold = 75,
					TimeLimit = 1200
				}
			},
			MissionConditions = new MissionCondition[]
			{
				new MissionCondition {
					// The last normal entry here has the largest TimePerfect and TimeGold in the
					// whole table, 100 and 125.
					Lifes = 3,
					TimePerfect = 15,
					TimeGold = 20,
					TimeLimit = 1200
				},
				new MissionCondition {
					Lifes = 3,
					TimePerfect = 33,
					TimeGold = 40,
					TimeLimit = 1200
				},
				new MissionCondition {
					Lifes = 3,
					TimePerfect = 33,
					TimeGold = 43,
					TimeLimit = 1200
				},
				new MissionCondition {
					Lifes = 3,
					TimePerfect = 62,
					TimeGold = 73,
					TimeLimit = 1200
				},
				new MissionCondition {
					Lifes = 3,
					TimePerfect = 46,
					TimeGold = 65,
					TimeLimit = 1200
				},
				new MissionCondition {
					Lifes = 3,
					TimePerfect = 60,
					TimeGold = 85,
					TimeLimit = 1200
				},
				new MissionCondition {
					Lifes = 3,
					TimePerfect = 45,
					TimeGold = 65,
					TimeLimit = 1200
				},
				new MissionCondition {
					Lifes = 3,
					TimePerfect = 60,
					TimeGold = 73,
					TimeLimit = 1200
				},
				new MissionCondition {
					Lifes = 3,
					TimePerfect = 70,
					TimeGold = 85,
					TimeLimit = 1200
				},
				new MissionCondition {
					Lifes = 3,
					TimePerfect = 66,
					TimeGold = 80,
					TimeLimit = 1200
				},
				new MissionCondition {
					Lifes = 3,
					TimePerfect = 70,
					TimeGold = 84,
					TimeLimit = 1200
				},
				new MissionCondition {
					Lifes = 3,
					TimePerfect = 27,
					TimeGold = 38,
					TimeLimit = 1200
				},
				new MissionCondition {
					Lifes = 3,
					TimePerfect = 68,
					TimeGold = 78,
					TimeLimit = 1200
				},
				new MissionCondition {
					Lifes = 3,
					TimePerfect = 53,
					TimeGold = 65,
					TimeLimit = 1200
				},
				new MissionCondition {
					Lifes = 3,
					TimePerfect = 68,
					TimeGold = 85,
					TimeLimit = 1200
				},
				new MissionCondition {
					Lifes = 3,
					TimePerfect = 70,
					TimeGold = 95,
					TimeLimit = 1200
				},
				new MissionCondition {
					Lifes = 3,
					TimePerfect = 58,
					TimeGold = 68,
					TimeLimit = 1200
				},
				new MissionCondition {
					Lifes = 3,
					TimePerfect = 100,
					TimeGold = 125,
					TimeLimit = 1200
				}
			}
		},
		new CarState {
			Name = "Country",
			requiredStars = 12,
			MissionEasyConditions = new MissionCondition[]
			{
				new MissionCondition {
					// Country grants 9 Lifes per easy mission and 6 per normal mission, more than
					// any other car in the table.
					Lifes = 9,
					TimePerfect = 35,
					TimeGold = 45,
					TimeLimit = 1200
				},
				new MissionCondition {
					Lifes = 9,
					TimePerfect = 39,
					TimeGold = 49,
					TimeLimit = 1200
				},
				new MissionCondition {
					Lifes = 9,
					TimePerfect = 39,
					TimeGold = 50,
					TimeLimit = 1200
				},
				new MissionCondition {
					Lifes = 9,
					TimePerfect = 50,
					TimeGold = 62,
					TimeLimit = 1200
				},
				new MissionCondition {
					Lifes = 9,
					TimePerfect = 60,
					TimeGold = 70,
					TimeLimit = 1200
				},
				new MissionCondition {
					Lifes = 9,
					TimePerfect = 79,
					TimeGold = 89,
					TimeLimit = 1200
				},
				new MissionCondition {
					Lifes = 9,
					TimePerfect = 72,
					TimeGold = 80,
					TimeLimit = 1200
				},
				new MissionCondition {
					Lifes = 9,
					TimePerfect = 41,
					TimeGold = 53,
					TimeLimit = 1200
				},
				new MissionCondition {
					Lifes = 9,
					TimePerfect = 80,
					TimeGold = 95,
					TimeLimit = 1200
				},
				new MissionCondition {
					Lifes = 9,
					TimePerfect = 58,
					TimeGold = 68,
					TimeLimit = 1200
				},
				new MissionCondition {
					Lifes = 9,
					TimePerfect = 89,
					TimeGold = 99,
					TimeLimit = 1200
				},
				new MissionCondition {
					Lifes = 9,
					TimePerfect = 55,
					TimeGold = 75,
					TimeLimit = 1200
				}
			},
			MissionConditions = new MissionCondition[]
			{
				new MissionCondition {
					// Country and Villain have 12 normal missions instead of 18, so their combined
					// total reaches 72 rather than 90.
					Lifes = 6,
					TimePerfect = 18,
					TimeGold = 32,
					TimeLimit = 1200
				},
				new MissionCondition {
					Lifes = 6,
					TimePerfect = 25,
					TimeGold = 40,
					TimeLimit = 1200
				},
				new MissionCondition {
					Lifes = 6,
					TimePerfect = 58,
					TimeGold = 65,
					TimeLimit = 1200
				},
				new MissionCondition {
					Lifes = 6,
					TimePerfect = 53,
					TimeGold = 65,
					TimeLimit = 1200
				},
				new MissionCondition {
					Lifes = 6,
					TimePerfect = 40,
					TimeGold = 60,
					TimeLimit = 1200
				},
				new MissionCondition {
					Lifes = 6,
					TimePerfect = 75,
					TimeGold = 90,
					TimeLimit = 1200
				},
				new MissionCondition {
					Lifes = 6,
					TimePerfect = 67,
					TimeGold = 80,
					TimeLimit = 1200
				},
				new MissionCondition {
					Lifes = 6,
					TimePerfect = 64,
					TimeGold = 80,
					TimeLimit = 1200
				},
				new MissionCondition {
					Lifes = 6,
					TimePerfect = 78,
					TimeGold = 94,
					TimeLimit = 1200
				},
				new MissionCondition {
					Lifes = 6,
					TimePerfect = 75,
					TimeGold = 90,
					TimeLimit = 1200
				},
				new MissionCondition {
					Lifes = 6,
					TimePerfect = 62,
					TimeGold = 72,
					TimeLimit = 1200
				},
				new MissionCondition {
					Lifes = 6,
					TimePerfect = 60,
					TimeGold = 85,
					TimeLimit = 1200
				}
			}
		},
		new CarState {
			Name = "Villain",
			requiredStars = 12,
			MissionEasyConditions = new MissionCondition[]
			{
				new MissionCondition {
					// Villain is the last entry. Its requiredStars of 12 is measured against
					// Country's stars, and no later entry reads Villain's stars through checkLock.
					Lifes = 6,
					TimePerfect = 36,
					TimeGold = 46,
					TimeLimit = 1200
				},
				new MissionCondition {
					Lifes = 6,
					TimePerfect = 29,
					TimeGold = 39,
					TimeLimit = 1200
				},
				new MissionCondition {
					Lifes = 6,
					TimePerfect = 38,
					TimeGold = 48,
					TimeLimit = 1200
				},
				new MissionCondition {
					Lifes = 6,
					TimePerfect = 48,
					TimeGold = 58,
					TimeLimit = 1200
				},
				new MissionCondition {
					Lifes = 6,
					TimePerfect = 52,
					TimeGold = 62,
					TimeLimit = 1200
				},
				new MissionCondition {
					Lifes = 6,
					TimePerfect = 48,
					TimeGold = 58,
					TimeLimit = 1200
				},
				new MissionCondition {
					Lifes = 6,
					TimePerfect = 47,
					TimeGold = 57,
					TimeLimit = 1200
				},
				new MissionCondition {
					Lifes = 6,
					TimePerfect = 39,
					TimeGold = 50,
					TimeLimit = 1200
				},
				new MissionCondition {
					Lifes = 6,
					TimePerfect = 43,
					TimeGold = 54,
					TimeLimit = 1200
				},
				new MissionCondition {
					Lifes = 6,
					TimePerfect = 61,
					TimeGold = 71,
					TimeLimit = 1200
				},
				new MissionCondition {
					Lifes = 6,
					TimePerfect = 54,
					TimeGold = 65,
					TimeLimit = 1200
				},
				new MissionCondition {
					Lifes = 6,
					TimePerfect = 60,
					TimeGold = 71,
					TimeLimit = 1200
				}
			},
			MissionConditions = new MissionCondition[]
			{
				new MissionCondition {
					Lifes = 3,
					TimePerfect = 24,
					TimeGold = 34,
					TimeLimit = 1200
				},
				new MissionCondition {
					Lifes = 3,
					TimePerfect = 48,
					TimeGold = 58,
					TimeLimit = 1200
				},
				new MissionCondition {
					Lifes = 3,
					TimePerfect = 46,
					TimeGold = 56,
					TimeLimit = 1200
				},
				new MissionCondition {
					Lifes = 3,
					TimePerfect = 57,
					TimeGold = 67,
					TimeLimit = 1200
				},
				new MissionCondition {
					Lifes = 3,
					TimePerfect = 35,
					TimeGold = 45,
					TimeLimit = 1200
				},
				new MissionCondition {
					Lifes = 3,
					TimePerfect = 75,
					TimeGold = 90,
					TimeLimit = 1200
				},
				new MissionCondition {
					Lifes = 3,
					TimePerfect = 44,
					TimeGold = 56,
					TimeLimit = 1200
				},
				new MissionCondition {
					Lifes = 3,
					TimePerfect = 37,
					TimeGold = 48,
					TimeLimit = 1200
				},
				new MissionCondition {
					Lifes = 3,
					TimePerfect = 38,
					TimeGold = 49,
					TimeLimit = 1200
				},
				new MissionCondition {
					Lifes = 3,
					TimePerfect = 44,
					TimeGold = 56,
					TimeLimit = 1200
				},
				new MissionCondition {
					Lifes = 3,
					TimePerfect = 76,
					TimeGold = 90,
					TimeLimit = 1200
				},
				new MissionCondition {
					Lifes = 3,
					TimePerfect = 72,
					TimeGold = 86,
					TimeLimit = 1200
				}
			}
		}
	};
	
	#region PUBLIC DEFS
	
	/// <summary>
	/// The getter returns true regardless of what is stored. The setter writes 0 under sysConsent
	/// when given true; when given false it deletes the key only if the key exists, and otherwise
	/// does nothing.
	/// </summary>
	public static bool PolicyConsented {
		get{ return true; }
		
		set{
			if(value){
				PlayerPrefs.SetInt("sysConsent", 0);//set to current value
			}
			else if(PlayerPrefs.HasKey("sysConsent")){
				PlayerPrefs.DeleteKey("sysConsent");//RESET because of newer terms
			}
			else{
				//we have no consent
			}
		}
	}
	
	//LOAD AD FROM CHACHE FILE
	public static Texture2D FromAdCache(string url)
	{
		// A URL whose last segment is not a wsha_ name ending in .jpg gives an empty tag.
		// fromPhysicalCache rejects that tag by its length check, and the call ends with a blank
		// texture.
		string fileTag = urlToFileTag(url);
		Texture2D tex = new Texture2D(2,2);
		
		//need validation through exceptions - A SECURITY LAYERs
		try
		{
			// Any exception from file access or decoding is logged and swallowed, leaving tex as
			// the 2x2 texture created above.
			tex = fromPhysicalCache(fileTag);
		}
		catch(Exception ex)
		{
			Debug.Log("[AdCache]: Catched fromPhysicalCache() error:+\n" +
			          "<ex> " + ex + " </ex>");
		}
		
		// Callers can treat a width of 100 or less as a cache miss. A rejected tag, a missing
		// file, a failed read or an image no wider than 100 pixels all end in a fresh 2x2 texture.
		if(tex.width > 100){
			return tex;
		}
		return new Texture2D(2,2);
	}
	
	//SAVE AD TO CACHE FILE
	public static void ToAdCache(WWW webFile)
	{
		//need validation through exceptions - A SECURITY LAYER
		try
		{
			// Exceptions from directory listing, texture access, encoding, writing or renaming are
			// logged here and never reach the caller.
			toPhysicalCache(webFile); //cache pool + Get assets procedure
		}
		catch(Exception ex)
		{
			Debug.Log("[AdCache]: Catched toPhysicalCache() error:+\n" +
			          "<ex> " + ex + " </ex>");
		}
	}
	
	#endregion
	
	#region FILE BODY
	
	//get file name from URL address
	static string urlToFileTag(string url)
	{
		string fileTag = string.Empty;
		// Takes the last '/'-separated segment, so "a/b/wsha_abcd1.jpg" becomes "wsha_abcd1.jpg"
		// and then "abcd1". Both markers must be present or the tag is empty. Replace removes
		// every occurrence of each marker, not just a leading or trailing one.
		string[] urlSplit = url.Split(new char[]{'/'});
		if(urlSplit.Length > 0){
			fileTag = urlSplit[urlSplit.Length-1];
		}
		if(fileTag.Contains("wsha_") && fileTag.Contains(".jpg")){
			fileTag = fileTag.Replace("wsha_", string.Empty);
			fileTag = fileTag.Replace(".jpg", string.Empty);
		}
		else{
			fileTag = string.Empty;
		}
		return fileTag;
	}
	
	static Texture2D fromPhysicalCache(string fileTag)
	{
		//set path
		string dir = Application.persistentDataPath;//cache directory
		// Only five-character tags are loaded, matching the names toPhysicalCache writes. Any
		// other tag, a missing directory or a missing file returns the 2x2 placeholder unchanged.
		string fileName = dir + "/"+fileTag+".jpg";
		Texture2D tex = new Texture2D(2,2);//to return on case of damage
		//get file
		if(fileTag.Length == 5 && Directory.Exists(dir) && File.Exists(fileName))
		{
			// LoadImage resizes tex to the decoded image's dimensions, which is what lets
			// FromAdCache tell a hit from the placeholder by width.
			tex.LoadImage(File.ReadAllBytes(fileName));
		}
		return tex;//return nice
	}

	static void toPhysicalCache(WWW loadedFile)
	{
		string dir = Application.persistentDataPath;//cache directory
		// The tag comes from the same URL rule FromAdCache uses, so saving and loading agree on
		// the five-character name. A tag of any other length skips caching entirely.
		string fileName = urlToFileTag(loadedFile.url);
		
		//feed on cache
		if(fileName.Length == 5 && Directory.Exists(dir))//if we where able katch WWW file response
		{
			bool saveFile = true;//shall be saved/cached
			string fileOverwrite = string.Empty;//filename to be overwritten from old cache
			
			//Extract texture from loaded source
			Texture2D ldtex = loadedFile.texture;
			
			// Only top-level .jpg files are scanned. Each path is cut to its last nine characters,
			// lowercased, and stripped of ".jpg", which leaves five characters for a file named
			// like abcd1.jpg. Entries that reduce to another length are ignored.
			string[] filesInCache = Directory.GetFiles(dir, "*.jpg", SearchOption.TopDirectoryOnly);
			//decide file to delete or save/cache :: compare filenames - considering more limited string size ... to avoid exception
			for(int fileIdx = 0, filesCount = filesInCache.Length; fileIdx < filesCount; fileIdx += 1)
			{
				// A full path of 10 characters or fewer cancels saving for this download. The loop
				// stops before the nine-character Substring below could run on such a short path.
				if(filesInCache[fileIdx].Length <= 10){//no jpg/* protection
					saveFile = false;
					break;
				}
				//get only filename from path
				filesInCache[fileIdx] = filesInCache[fileIdx].Substring(filesInCache[fileIdx].Length - 9, 9).ToLowerInvariant().Replace(".jpg", string.Empty);
				if(filesInCache[fileIdx].Length == 5)
				{
					// Files sharing the first four characters of the tag count as one slot.
					// Against a cached abcd1, a new tag abcd2 matches the prefix but differs, so
					// abcd1 is chosen to be overwritten. Against a cached abcd2 nothing is saved.
					// Only the first slot match is used.
					if(filesInCache[fileIdx].Remove(filesInCache[fileIdx].Length - 1, 1) == fileName.Remove(fileName.Length - 1, 1)){
						if(filesInCache[fileIdx] == fileName){
							saveFile = false;
						}
						else{
							fileOverwrite = filesInCache[fileIdx];
						}
						break;
					}
				}
			}
			//skip zero size texture or corrupt data
			if(ldtex.width+ldtex.height < 300){
				// A width plus height under 300 (for example 2x2) means the download gave no
				// usable image, so neither a fresh save nor an overwrite of an older slot file
				// goes ahead.
				saveFile = false;
				fileOverwrite = string.Empty;
			}
			
			// A write happens either for a new slot, where saveFile is still true and no prefix
			// matched, or to replace an older file in the same slot.
			if(saveFile || fileOverwrite.Length == 5)
			{
				//encode the loaded texture as JPG
				byte[] texBytes = ldtex.EncodeToJPG(100);
				
				//validate texture to NOT to overflow 400kb
				if(texBytes.LongLength < 409600L)//400kb / byte
				{
					//implement file
					if(fileOverwrite.Length == 5)//overwrite an old file, then rename it to the new name
					{
						// Nothing is written when the quality-100 JPG reaches 409600 bytes (400 x
						// 1024), and any older slot file stays as it is. Otherwise the new bytes
						// go into the old file, which is then renamed, so the slot ends with one
						// file under the new tag.
						File.WriteAllBytes(dir + "/" + fileOverwrite + ".jpg", texBytes);
						File.Move((dir + "/" + fileOverwrite + ".jpg"), (dir + "/" + fileName + ".jpg"));
					}
					else{
						// A new slot writes tag.jpg directly into the persistent data directory.
						File.WriteAllBytes(dir + "/" + fileName + ".jpg", texBytes);
					}
				}
			}
			
			//the decoded WWW texture is not needed anymore
			UnityEngine.Object.Destroy(ldtex);//RELEASE DATA
		}
	}
	
	#endregion
	
	#region GoogleLogger
	
	public static void LogLevelStatus(string logStatsUrl, LevelLogState state)
	{
		// A null or empty base URL turns logging off without error, so callers can pass an unset
		// URL without checking it.
		if (string.IsNullOrEmpty(logStatsUrl))
			return;

		// The enum is sent as its integer value, formatted with the invariant culture so the
		// digits do not depend on the device locale. t=l here and t=a in LogActionCall tell the
		// two request kinds apart.
		wsBackgroundRequest.Create(logStatsUrl + "?t=l&g=bp3d&l=" + ((int)state).ToString(CultureInfo.InvariantCulture));
	}
	
	public static void LogActionCall(string logStatsUrl, ActionName actionCall)
	{
		if (string.IsNullOrEmpty(logStatsUrl))
			return;

		// Same query layout as LogLevelStatus, with t=a and the action's integer value in a. The
		// base URL must not already contain a query string, because "?" is always appended.
		string requestUrl = logStatsUrl + "?t=a&g=bp3d&a=" + ((int)actionCall).ToString(CultureInfo.InvariantCulture);

		wsBackgroundRequest.Create(requestUrl);
	}
	
	#endregion
}
