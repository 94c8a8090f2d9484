using UnityEngine;
using System.Collections.Generic;
using System;

public class WarGoodiesManager : MonoBehaviour {

	private List<WarGoodyCollection> _warGoodyCollections;
	private float                    _totalProbability;
	
	#region Singleton
	
	private static WarGoodiesManager _instance = null;
	
	#endregion
	
	/// <summary>
	/// A named reward together with its pick weight. The second constructor copies another goody.
	/// </summary>
	public class WarGoody{
		private string _name;
		private float _probability;
		
		public WarGoody(string name, float probability){
			
		}
		public WarGoody(WarGoody copy){

		}
	}
	
	public class WarGoodyCollection{
		private string _name;
		private List<WarGoody> _warGoodies;
		private float _probability;
		
		/// <summary>
		/// Because of params, a collection can be built with any number of goodies, including none.
		/// </summary>
		public WarGoodyCollection(string name, params WarGoody[] warGoody){
			 
		}
		
		public WarGoodyCollection(WarGoodyCollection copy){
			
		}
		
	}
	void Awake() {
		
	}
	
	/// <summary>
	/// Starts with an empty handler, so raising the event never meets a null delegate.
	/// </summary>
	public static event Action<int, int> WarGoodyHasBeenEarned = delegate {};
	
	// Use this for initialization
	void Start () {
		
	}

	public void GiveAWarGoody(){
		
	}
	
	
	#region private function
	//when a crate is destroyed and contain a wargoody it sends event
	private void CrateRewardHasBeenEarned(Crate sender, CratePattern.ERewardType eRewardType, int amount) {
	}
	#endregion
	
	/// <summary>
	/// How many goodies of that collection the player owns.
	/// </summary>
	public int GetWarGoodyCollectionNumber(int collectionIndex) {
		throw new NotImplementedException();
	}
	
	/* Exemple of description of warboards */
	private void InitWarGoodiesCollection() {
		
	}
}
