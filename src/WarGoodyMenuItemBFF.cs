/*
 * An empty marker component; the war goody pages and the collection popup find and sort their
 * items by it.
 */
using UnityEngine;

public class WarGoodyMenuItemBFF : MonoBehaviour {

}
