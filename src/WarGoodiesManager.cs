/*
 * Awards war goodies. When a crate reports a war goody reward, GiveAWarGoody draws a collection
 * and then a goody inside it by weight. It raises the player's saved count for that collection, up
 * to a cap, saves the game, and raises WarGoodyHasBeenEarned with both indices. Start copies the
 * collections from StaticGameData and subscribes to crate rewards, and OnDestroy unsubscribes.
 * Counts live in the gameplay settings under WarGoodies_ plus the collection name.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Valbezo.Game;

public class WarGoodiesManager : MonoBehaviour {

	private List<WarGoodyCollection> _warGoodyCollections;
	private float                    _totalProbability;
	
	#region Singleton
	
	private static WarGoodiesManager _instance = null;
	
	public static WarGoodiesManager Instance {
		get {
			return _instance;
		}
	}
	
	#endregion
	
	public class WarGoody{
		private string _name;
		private float _probability;
		
		public WarGoody(string name, float probability){
			_name = name;
			_probability = probability;
		}
		public WarGoody(WarGoody copy) : this(copy._name, copy._probability){
		}
		
		public string Name {
			get {
				return _name;
			}
		}
		
		public float Probability {
			get {
				return _probability;
			}
		}
	}
	
	public class WarGoodyCollection{
		private string _name;
		private List<WarGoody> _warGoodies;
		private float _probability;
		
		public WarGoodyCollection(string name, params WarGoody[] warGoody){
			_name = name;
			_warGoodies = new List<WarGoody>(warGoody);
			// Probability is the sum of the goody weights, for example 2/3 + 1/3 = 1.
			foreach (WarGoody goody in warGoody) {
				_probability += goody.Probability;
			}
		}
		
		/// <summary>
		/// Copies each goody as well, so the manager's list shares no goody objects with
		/// StaticGameData.
		/// </summary>
		public WarGoodyCollection(WarGoodyCollection copy) : this(copy._name, copy._warGoodies.ConvertAll(goody => new WarGoody(goody)).ToArray()){
		}
		
		public string Name {
			get {
				return _name;
			}
		}
		
		public List<WarGoody> WarGoodies {
			get {
				return _warGoodies;
			}
		}
		
		public float Probability {
			get {
				return _probability;
			}
		}
		
	}
	void Awake() {
		// The last manager to wake becomes Instance.
		_instance = this;
	}
	
	public static event Action<int, int> WarGoodyHasBeenEarned = delegate {};
	
	// Use this for initialization
	void Start () {
		InitWarGoodiesCollection();
		Crate.RewardEvent += CrateRewardHasBeenEarned;
	}
	
	void OnDestroy() {
		Crate.RewardEvent -= CrateRewardHasBeenEarned;
	}

	/// <summary>
	/// Picks a collection, then a goody in it, by their weights; the collection's owned count grows
	/// up to maxNumberOfWarGoodyPerLevel.
	/// </summary>
	public void GiveAWarGoody(){
		// Start must already have run, because the collections are copied there.
		int collectionIndex = RandomIndex(_warGoodyCollections.ConvertAll(collection => collection.Probability).ToArray());
		WarGoodyCollection collection = _warGoodyCollections[collectionIndex];
		int warGoodyIndex = RandomIndex(collection.WarGoodies.ConvertAll(goody => goody.Probability).ToArray());
		int owned = GetWarGoodyCollectionNumber(collectionIndex);
		if (owned < StaticGameData.maxNumberOfWarGoodyPerLevel) {
			ValbezoGame._Settings.SetStoredValue(EEnvDict.E_ENV_DICT_GAMEPLAY, kCollectionCountKey + collection.Name, owned + 1);
			ValbezoGame.SaveGame(false);
		}
		// Raised even when the count was already at the cap.
		WarGoodyHasBeenEarned(collectionIndex, warGoodyIndex);
	}
	
	/// <summary>
	/// An index drawn at random, each with the chance its weight gives among all the weights.
	/// </summary>
	public static int RandomIndex(params float[] weights){
		float total = 0f;
		foreach (float weight in weights) {
			total += weight;
		}
		float draw = UnityEngine.Random.value * total;
		int index = 0;
		// Walks the cumulative weights. With {6/14, 2/14, 4/14, 1/14, 1/14} and a draw of 0.5: 0.5
		// minus 6/14 leaves about 0.07, which is below 2/14, so the result is index 1. The last
		// index takes whatever is left, so rounding never runs past the end. All-zero weights give
		// the last index, and an empty array gives 0.
		while (index < weights.Length - 1 && draw >= weights[index]) {
			draw -= weights[index];
			index++;
		}
		return index;
	}
	
	const string kCollectionCountKey = "WarGoodies_";
	
	
	#region private function
	//when a crate is destroyed and contain a wargoody it sends event
	private void CrateRewardHasBeenEarned(Crate sender, CratePattern.ERewardType eRewardType, int amount) {
		if (eRewardType == CratePattern.ERewardType.E_WAR_GOODY) {
			GiveAWarGoody();
		}
	}
	#endregion
	
	/// <summary>
	/// How many goodies of that collection the player owns.
	/// </summary>
	public int GetWarGoodyCollectionNumber(int collectionIndex) {
		// Reads StaticGameData directly, so it works before Start. A collection that was never
		// saved reads 0.
		return ValbezoGame._Settings.GetStoredValue(EEnvDict.E_ENV_DICT_GAMEPLAY, kCollectionCountKey + StaticGameData.warGoodyCollections[collectionIndex].Name, 0);
	}
	
	/* Exemple of description of warboards */
	private void InitWarGoodiesCollection() {
		_warGoodyCollections = new List<WarGoodyCollection>();
		_totalProbability = 0f;
		foreach (WarGoodyCollection collection in StaticGameData.warGoodyCollections) {
			_warGoodyCollections.Add(new WarGoodyCollection(collection));
			_totalProbability += collection.Probability;
		}
	}
}
