/*
 * Stores and restores game state as binary files under a per-slot folder. GetLocalDataPath picks a
 * base folder by platform and makes sure its "save/" subfolder exists. Every other method builds a
 * "World<slot>/..." path under that folder: user data goes to myShops.sav, the world to world.sav,
 * and each shop instance to shopInstance/<shopID>/<name>.sav. The load methods return false or
 * null when the file is missing; otherwise they write the result into shared game state (the user
 * data system, the newbie guide flag, World.instance). The slot name, view and date readers only
 * deserialize the file and leave game state alone.
 */
using System.IO;
using OdinSerializer;
using Sandbox;
using UnityEngine;


	public class SaveLoadMgr
	{
		public static string slotName1;

		public static string slotName2;

		public static string slotName3;

		public static string GetLocalDataPath()
		{
			string result = "";
			// Editor, desktop and unlisted platforms use a res folder next to the data folder,
			// while iOS and Android use persistentDataPath.
			switch (Application.platform)
			{
			case RuntimePlatform.OSXEditor:
			case RuntimePlatform.WindowsEditor:
				result = Application.dataPath + "/../res/";
				break;
			case RuntimePlatform.WindowsPlayer:
			case RuntimePlatform.OSXPlayer:
				result = Application.dataPath + "/../res/";
				break;
			case RuntimePlatform.IPhonePlayer:
				result = Application.persistentDataPath + "/";
				break;
			case RuntimePlatform.Android:
				result = Application.persistentDataPath + "/";
				break;
			default:
				result = Application.dataPath + "/../res/";
				break;
			}
			result += "save/";
			// Only the base save folder is created here, not the World<slot> subfolder.
			if (!Directory.Exists(result))
			{
				Directory.CreateDirectory(result);
			}
			return result;
		}

		/// <summary>
		/// File.WriteAllBytes does not create folders, so the World&lt;slot&gt; folder must already
		/// exist, for example from an earlier SaveWorld call.
		/// </summary>
		public static void SaveUserData(int worldSaveSlot)
		{
			byte[] bytes = SerializationUtility.SerializeValue(((DataSysUser)App.Game.DataMgr.GetDataSys(DataSysID.User)).viewUser, DataFormat.Binary);
			string path = GetLocalDataPath() + "/World" + worldSaveSlot + "/myShops.sav";
			File.WriteAllBytes(path, bytes);
			Logger.Log("玩家数据 已保存 " + path);
		}

		public static bool LoadUserData(int worldSaveSlot)
		{
			string path = GetLocalDataPath() + "/World" + worldSaveSlot + "/myShops.sav";
			if (!File.Exists(path))
			{
				return false;
			}
			PBViewUser pBViewUser = SerializationUtility.DeserializeValue<PBViewUser>(File.ReadAllBytes(path), DataFormat.Binary);
			Logger.Log("loaded");
			DataSysUser dataSysUser = (DataSysUser)App.Game.DataMgr.GetDataSys(DataSysID.User);
			// The loaded object replaces the live viewUser outright, and the guide flag is
			// restored from it.
			dataSysUser.viewUser = pBViewUser;
			App.Game.NewbieGuideMgr.bEnable = pBViewUser.bGuideEnabled;
			// After loading, every shop has a non-null effects list, even if the file stored none.
			foreach (PBViewShop allShop in dataSysUser.viewUser.myCompany.allShops)
			{
				if (allShop.effects == null)
				{
					allShop.effects = new global::System.Collections.Generic.List<PBShopEffect>();
				}
			}
			return true;
		}

		public static string GetSaveSlotName(int worldSaveSlot)
		{
			string result = string.Empty;
			string path = GetLocalDataPath() + "/World" + worldSaveSlot + "/myShops.sav";
			if (!File.Exists(path))
			{
				return result;
			}
			// Returns the character's full name, or an empty string when the slot has no user
			// file.
			result = SerializationUtility.DeserializeValue<PBViewUser>(File.ReadAllBytes(path), DataFormat.Binary).myCharacter.GetFullName();
			return result;
		}

		public static PBViewUser GetSaveSloViewUser(int worldSaveSlot)
		{
			string path = GetLocalDataPath() + "/World" + worldSaveSlot + "/myShops.sav";
			if (!File.Exists(path))
			{
				return null;
			}
			return SerializationUtility.DeserializeValue<PBViewUser>(File.ReadAllBytes(path), DataFormat.Binary);
		}

		public static string GetSaveSlotDate(int worldSaveSlot)
		{
			// The date comes from world.sav, so a slot that has only myShops.sav reports an empty
			// string.
			string path = GetLocalDataPath() + "/World" + worldSaveSlot + "/world.sav";
			if (!File.Exists(path))
			{
				return string.Empty;
			}
			return SerializationUtility.DeserializeValue<global::Sandbox.World>(File.ReadAllBytes(path), DataFormat.Binary).GetDateTimeString();
		}

		public static void ClearSaveSlot(int worldSaveSlot)
		{
			string path = GetLocalDataPath() + "/World" + worldSaveSlot + "/shopInstance/";
			if (Directory.Exists(path))
			{
				Directory.Delete(path, recursive: true);
			}
			// Deleting the slot folder recursively also removes both .sav files, so the file
			// checks that follow normally find nothing left to delete.
			path = GetLocalDataPath() + "/World" + worldSaveSlot + "/";
			if (Directory.Exists(path))
			{
				Directory.Delete(path, recursive: true);
			}
			path = GetLocalDataPath() + "/World" + worldSaveSlot + "/myShops.sav";
			if (File.Exists(path))
			{
				File.Delete(path);
			}
			path = GetLocalDataPath() + "/World" + worldSaveSlot + "/world.sav";
			if (File.Exists(path))
			{
				File.Delete(path);
			}
			// Only slots 1 to 3 have cached names; other slot numbers leave them unchanged.
			if (worldSaveSlot == 1)
			{
				slotName1 = "空白存档";
			}
			else if (worldSaveSlot == 2)
			{
				slotName2 = "空白存档";
			}
			else if (worldSaveSlot == 3)
			{
				slotName3 = "空白存档";
			}
		}

		public static void SaveShopInstance(int worldSaveSlot, InstanceConfig c)
		{
			byte[] bytes = SerializationUtility.SerializeValue(c, DataFormat.Binary);
			string dir = GetLocalDataPath() + "/World" + worldSaveSlot + "/shopInstance/";
			if (!Directory.Exists(dir))
			{
				Directory.CreateDirectory(dir);
			}
			dir = dir + c.viewShopID + "/";
			if (!Directory.Exists(dir))
			{
				Directory.CreateDirectory(dir);
			}
			// The file is named by c.name and overwrites any earlier save with the same name for
			// the same shop. LoadShopInstance finds it by its str_date argument, which has to
			// equal this name.
			string filePath = dir + c.name + ".sav";
			File.WriteAllBytes(filePath, bytes);
			Logger.Log("日常关卡 已保存 " + filePath);
		}

		public static InstanceConfig LoadShopInstance(int worldSaveSlot, int shopID, string str_date)
		{
			string path = GetLocalDataPath() + "/World" + worldSaveSlot + "/shopInstance/" + shopID + "/" + str_date + ".sav";
			if (!File.Exists(path))
			{
				return null;
			}
			InstanceConfig instanceConfig = SerializationUtility.DeserializeValue<InstanceConfig>(File.ReadAllBytes(path), DataFormat.Binary);
			Logger.Log("loaded");
			// The shop is looked up in the user data that is currently loaded, so loading user
			// data for the same slot first keeps the two consistent.
			PBViewShop shop = ((DataSysUser)App.Game.DataMgr.GetDataSys(DataSysID.User)).GetShop(instanceConfig.viewShopID);
			instanceConfig.Initialize(shop);
			return instanceConfig;
		}

		public static void SaveWorld(int worldSaveSlot)
		{
			byte[] bytes = SerializationUtility.SerializeValue(App.Game.World, DataFormat.Binary);
			string text = GetLocalDataPath() + "/World" + worldSaveSlot + "/";
			if (!Directory.Exists(text))
			{
				Directory.CreateDirectory(text);
			}
			text += "world";
			string text2 = text + ".sav";
			File.WriteAllBytes(text2, bytes);
			Logger.Log("日常关卡 已保存 " + text2);
		}

		public static global::Sandbox.World LoadWorld(int worldSaveSlot)
		{
			string path = GetLocalDataPath() + "/World" + worldSaveSlot + "/world.sav";
			if (!File.Exists(path))
			{
				return null;
			}
			global::Sandbox.World world = SerializationUtility.DeserializeValue<global::Sandbox.World>(File.ReadAllBytes(path), DataFormat.Binary);
			Logger.Log("loaded");
			// A loaded world is installed as the shared instance, with a fresh RandomND, only when
			// no instance exists yet. Otherwise the world is returned without being installed.
			if (global::Sandbox.World.instance == null && world != null)
			{
				global::Sandbox.World.instance = world;
				world.randomND = new RandomND();
			}
			return world;
		}
	}
