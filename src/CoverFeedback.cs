using UnityEngine;

public class CoverFeedback : OcclusionFeedback
{
    // Ping du shootzone
    private ShootZone _linkedShootZone;

    protected override void ExtraStart()
    {
        ShootZone linkedShootZone = this.gameObject.GetComponentInParent<ShootZone>();
        if (!linkedShootZone)
        {
            Debug.LogError("No link found between a cover mesh and its mother shootzone");
            return;
        }

        linkedShootZone.RegisterCoverFeedback(this);
        _linkedShootZone = linkedShootZone;
    }


    private void OnDrawGizmos()
    {
#if UNITY_EDITOR

        //draw selection of cover feedback
        if (UnityEditor.Selection.Contains(this.gameObject))
        {
            Gizmos.matrix = this.gameObject.transform.localToWorldMatrix;
            Gizmos.color = Color.white;
            
            Gizmos.DrawMesh(this.gameObject.GetComponent<MeshFilter>().sharedMesh, 0, Vector3.zero);

            //draw speacial cover feedback offset if existing
            Vector3 specialCoverOffset = Vector3.zero;
            if (_linkedShootZone != null)
                specialCoverOffset = _linkedShootZone.offsetForCoverFeedback;

            Gizmos.color = Color.red;
            Gizmos.DrawSphere(this.transform.position + specialCoverOffset, 0.2f);

            //In case of prefab Editing, we don't want to see wrong angle protection massiv display
            if(_linkedShootZone != null && UnityEditor.PrefabUtility.GetPrefabObject(gameObject) != gameObject)
            {
                //draw link to angle protection
                for (int i = 0; i < _linkedShootZone.listOfAngleProtection.Count; i++)
                {
                    AngleProtection itAngle = _linkedShootZone.listOfAngleProtection[i];
                    if (itAngle != null)
                        Gizmos.DrawLine(_linkedShootZone.transform.position + specialCoverOffset, itAngle.margedGround.position + specialCoverOffset);
                }
            }
        }
#endif //UNITY_EDITOR
    }
}
