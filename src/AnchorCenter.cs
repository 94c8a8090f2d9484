/*
 * An empty component: attached to an object, it adds no behaviour and keeps no state.
 */
using UnityEngine;
using Valbezo;

public class AnchorCenter : MonoBehaviour
{

    #region Unity

    #endregion
}
