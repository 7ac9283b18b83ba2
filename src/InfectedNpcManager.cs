using System;
using System.Collections.Generic;
using UnityEngine;

namespace CharacterInfectingBehavior
{
    /// <summary>
    /// Lives across scenes as a plain static. It reads the main save on first use, and again after
    /// ClearAll or RestoreAllFrom; PlayerPrefs only hold the saved copy.
    /// </summary>
    public class InfectedNpcManager
    {
        private const string HealedNpcsKey = "HealedNpcs";
        private const string NpcsToHealTodayKey = "NpcsToHealToday";
        private const string MainPrefsPrefix = "";
        // "A little bit more than a dozen", as the adviser says.
        private const int NpcsToHealPerDay = 13;

        private static InfectedNpcManager _instance;

        public static InfectedNpcManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new InfectedNpcManager();
                }
                return _instance;
            }
        }

        public int AllHealedNpcs { get { return _healedNpcs.Count; } }
        public int InfectedNpcToHeal { get; private set; }

        // Infected NPCs of the loaded scene; healed NPCs by "scene/name", kept across scenes.
        private readonly List<InfectedNpc> _sceneNpcs = new List<InfectedNpc>();
        private readonly List<string> _healedNpcs;

        private InfectedNpcManager()
        {
            _healedNpcs = new List<string>(PlayerPrefs.GetString(HealedNpcsKey, "")
                .Split(',', StringSplitOptions.RemoveEmptyEntries));
            InfectedNpcToHeal = ReadInfectedNpcsToHealToday(NpcsToHealPerDay);
        }

        public void ResetSceneNpcList()
        {
            _sceneNpcs.Clear();
        }

        public void Add(InfectedNpc npc)
        {
            _sceneNpcs.Add(npc);
        }

        public void UpdateAllYellowCircles()
        {
            foreach (var npc in _sceneNpcs)
            {
                npc.UpdateYellowCircle();
            }
        }

        public bool IsHealed(string npcId)
        {
            return _healedNpcs.Contains(npcId);
        }

        /// <summary>
        /// Healing past the day's quota still counts in AllHealedNpcs.
        /// </summary>
        public void CountHealed(string npcId)
        {
            _healedNpcs.Add(npcId);
            InfectedNpcToHeal = Mathf.Max(InfectedNpcToHeal - 1, 0);
        }

        public bool WereEnoughPeopleHealedForTheDay()
        {
            return InfectedNpcToHeal == 0;
        }

        public void ResetNpcsToHealToday()
        {
            InfectedNpcToHeal = NpcsToHealPerDay;
        }

        public void Save(string keyPrefix)
        {
            PlayerPrefs.SetString(keyPrefix + HealedNpcsKey, string.Join(",", _healedNpcs));
            PlayerPrefs.SetInt(keyPrefix + NpcsToHealTodayKey, InfectedNpcToHeal);
        }

        /// <summary>
        /// The main keys and the prefixed copies are deleted, and the next use starts afresh.
        /// </summary>
        public static void ClearAll(string extraKeyPrefix)
        {
            foreach (var keyPrefix in new string[] { MainPrefsPrefix, extraKeyPrefix })
            {
                PlayerPrefs.DeleteKey(keyPrefix + HealedNpcsKey);
                PlayerPrefs.DeleteKey(keyPrefix + NpcsToHealTodayKey);
            }
            _instance = null;
        }

        /// <summary>
        /// Copies a saved snapshot back into the main keys, and the next use reads it.
        /// </summary>
        public static void RestoreAllFrom(string keyPrefix)
        {
            PlayerPrefs.SetString(HealedNpcsKey, PlayerPrefs.GetString(keyPrefix + HealedNpcsKey));
            PlayerPrefs.SetInt(NpcsToHealTodayKey, PlayerPrefs.GetInt(keyPrefix + NpcsToHealTodayKey, NpcsToHealPerDay));
            _instance = null;
        }

        public static string ReadInfectedNpcsData()
        {
            return PlayerPrefs.GetString(HealedNpcsKey);
        }

        public static int ReadInfectedNpcsToHealToday(int fallback)
        {
            return PlayerPrefs.GetInt(NpcsToHealTodayKey, fallback);
        }
    }
}
