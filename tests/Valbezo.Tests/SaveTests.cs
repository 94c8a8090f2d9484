/*
 * Checks the settings save: stored values survive SaveGame and a fresh load, quitting with a
 * ValbezoGame component saves, change listeners hear only real changes, an unchanged game writes
 * no file, a save naming an older assembly still loads, and a corrupt file falls back to defaults.
 * Each test begins with EngineHost.Reset and NewRun, which clears the static settings singleton so
 * the next access builds fresh settings.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using Valbezo.Game;
using Xunit;

namespace Valbezo.Tests
{
    public class SaveTests
    {
        // A restart empties the process; the game has no call that drops its settings singleton.
        static void NewRun()
        {
            // The next ValbezoGame._Settings access then builds settings anew.
            typeof(UserSettings).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        }

        static string SavePath
        {
            // Tests check this file's existence and write old or broken saves to it directly.
            get { return Path.Combine(Application.persistentDataPath, UserSettingsSerialization.kFileName + ".dat"); }
        }

        [Fact]
        public void SavedValuesAreReadBackByANewRunAndQuittingSaves()
        {
            EngineHost.Reset();
            NewRun();
            UserSettings settings = ValbezoGame._Settings;
            settings.SetStoredValue(EEnvDict.E_ENV_DICT_SETTINGS, UserSettings.kMusicOnKey, false);
            settings.SetStoredValue(EEnvDict.E_ENV_DICT_GAMEPLAY, "kills", 42);
            settings.SetStoredValue(EEnvDict.E_ENV_DICT_GAMEPLAY, "pos", new Vector3(1f, 2f, 3f));
            ValbezoGame.SaveGame();

            NewRun();
            ValbezoGame.LoadGame();
            Dictionary<string, object> gameplay;
            ValbezoGame._Settings.GetEnvironnementDict(EEnvDict.E_ENV_DICT_GAMEPLAY, out gameplay);
            Assert.False(ValbezoGame._Settings.IsMusicOn);
            Assert.Equal(42, gameplay["kills"]);
            // The vector comes back as Vector3Serializable and is cast to Vector3 for the
            // comparison.
            Assert.Equal(new Vector3(1f, 2f, 3f), (Vector3)(Vector3Serializable)gameplay["pos"]);

            // With a ValbezoGame component in the scene, Application.Quit is expected to save, so
            // the music flag set to true is read by the next run.
            new GameObject("ValbezoGame").AddComponent<ValbezoGame>();
            ValbezoGame._Settings.SetStoredValue(EEnvDict.E_ENV_DICT_SETTINGS, UserSettings.kMusicOnKey, true);
            Application.Quit();
            NewRun();
            Assert.True(ValbezoGame._Settings.IsMusicOn);
        }

        [Fact]
        public void ListenersHearOnlyRealChangesAndAnUnchangedGameIsNotWritten()
        {
            EngineHost.Reset();
            NewRun();
            List<string> heard = new List<string>();
            UserSettings.EnvValueHasChangedCallBack listener = (key, value) => heard.Add(key);
            UserSettings.EventValueHasChanged += listener;
            UserSettings settings = ValbezoGame._Settings;
            // With nothing changed since the reset, this save is expected to write no file.
            ValbezoGame.SaveGame(false);
            Assert.False(File.Exists(SavePath));

            settings.SetStoredValue(EEnvDict.E_ENV_DICT_GAMEPLAY, "kills", 1);
            // Setting an int or a Vector3 to the value it already holds raises no event, so only
            // three real changes are heard, in order.
            settings.SetStoredValue(EEnvDict.E_ENV_DICT_GAMEPLAY, "kills", 1);
            settings.SetStoredValue(EEnvDict.E_ENV_DICT_GAMEPLAY, "pos", Vector3.one);
            settings.SetStoredValue(EEnvDict.E_ENV_DICT_GAMEPLAY, "pos", Vector3.one);
            settings.SetStoredValue(EEnvDict.E_ENV_DICT_GAMEPLAY, "kills", 2);
            // Unsubscribed because the event is static and outlives the test.
            UserSettings.EventValueHasChanged -= listener;
            Assert.Equal(new[] { "kills", "pos", "kills" }, heard);
            ValbezoGame.SaveGame(false);
            Assert.True(File.Exists(SavePath));
        }

        // Writes the game's types under the assembly name and version of an older build.
        sealed class OlderBuildBinder : SerializationBinder
        {
            const string kOld = "Assembly-CSharp, Version=0.0.0.0, Culture=neutral, PublicKeyToken=null";

            /// <summary>
            /// For types from the game's assembly, the assembly's full name is replaced by kOld in
            /// both names so the stream names an older build; other types get null names, which
            /// keeps the formatter's own names.
            /// </summary>
            public override void BindToName(Type type, out string assemblyName, out string typeName)
            {
                string game = typeof(SaveData).Assembly.FullName;
                bool ours = type.AssemblyQualifiedName.Contains(game);
                assemblyName = ours ? type.Assembly.FullName.Replace(game, kOld) : null;
                typeName = ours ? type.FullName.Replace(game, kOld) : null;
            }

            /// <summary>
            /// Used only for writing, so returning null leaves reading to the formatter's default.
            /// </summary>
            public override Type BindToType(string assemblyName, string typeName)
            {
                return null;
            }
        }

        [Fact]
        public void ASaveOfAnOlderBuildLoads()
        {
            EngineHost.Reset();
            NewRun();
            // A SaveData with music off, written below as an older build would name it.
            SaveData old = new SaveData();
            old.GetEnvDict(EEnvDict.E_ENV_DICT_SETTINGS)[UserSettings.kMusicOnKey] = false;
            using (Stream stream = File.Create(SavePath))
            {
                new BinaryFormatter { Binder = new OlderBuildBinder() }.Serialize(stream, old);
            }
            ValbezoGame.LoadGame();
            Assert.False(ValbezoGame._Settings.IsMusicOn);
        }

        [Fact]
        public void ACorruptSaveGivesDefaultsAndIsOverwritten()
        {
            EngineHost.Reset();
            NewRun();
            // Text that is not a serialized save: settings fall back to music on, and the next
            // save replaces the file so a new run reads music off.
            File.WriteAllText(SavePath, "not a save");
            Assert.True(ValbezoGame._Settings.IsMusicOn);
            ValbezoGame._Settings.SetStoredValue(EEnvDict.E_ENV_DICT_SETTINGS, UserSettings.kMusicOnKey, false);
            ValbezoGame.SaveGame();
            NewRun();
            Assert.False(ValbezoGame._Settings.IsMusicOn);
        }
    }
}
