/*
 * Builds a hidden outline copy of the object's mesh that uses its own instance of the manager's
 * outline material. A launch shows the copy. While it plays, Update writes
 * ShootZone.currentCoverFeedbackValue into the material's correction factor and hides the copy
 * once that value reaches zero or below. Start subscribes to the scene exit event, runs the
 * subclass hook ExtraStart, and then builds the outline, so CoverFeedbackManager.Instance must
 * already exist at that point. Objects with a MultiMeshContextual get one extra outline child per
 * extra mesh, and MeshesToShow components link each child to its source.
 */
using UnityEngine;

public class OcclusionFeedback : MonoBehaviour, IMeshExposer
{
    [SerializeField]
    protected Mesh _originalMesh;

    private float _thickness;
    /// <summary>
    /// A copy of the manager's outline material, so setting the factor here changes only this
    /// outline.
    /// </summary>
    private Material _localOutlineMaterial;
    /// <summary>
    /// Child object that carries the outline renderer; it stays inactive until a launch.
    /// </summary>
    private GameObject _localOutlineObject;

    private bool _playing = false;
    private float _timeAccu = 0f;
    private bool _registeredOnExitScene = false;


    void OnDestroy()
    {
        if(_registeredOnExitScene)
        {
            InGameScene.StartExitInGameSceneEvent -= OnStartExitScene;
            _registeredOnExitScene = false;
    }
        if (_localOutlineObject != null)
            GameObject.Destroy(_localOutlineObject);
    }

    // Use this for initialization
    private void Start()
    {
        InGameScene.StartExitInGameSceneEvent += OnStartExitScene;
        _registeredOnExitScene = true;

        // Subclasses link themselves here before the mesh is built; CoverFeedback registers with
        // its parent ShootZone at this point.
        ExtraStart();

        // When no mesh is set, the error is logged and no outline is built.
        if (_originalMesh == null)
        {
            Debug.LogError("Cannot create occlusion script because no mesh has been correctly set");
        }
        else
        {
            InitMesh();
        }
    }

    protected virtual void ExtraStart()
    {

    }

    void Update()
    {
        if (_playing == true)
        {
            _timeAccu += Time.deltaTime;

            //Cover feedback retrieved @see ShootZone.GetCoverFeedbackCurrentValue()
            float coverFeedbackValue = ShootZone.currentCoverFeedbackValue;

            // Every playing outline reads the same shared value, which CoverFeedbackManager moves
            // along its curve each frame.
            _localOutlineMaterial.SetFloat("_OutlineCorrectionFactor", coverFeedbackValue);

            // A value of zero or below ends playback: for example, 0.3 keeps the outline shown,
            // while 0 hides it until the next launch.
            if (coverFeedbackValue <= 0f)
            {
                // Stop playing
                _playing = false;
                _localOutlineObject.SetActive(false);
            }
        }
    }

    protected void InitMesh()
    {
        // Create local outline material
        _localOutlineMaterial = new Material(CoverFeedbackManager.Instance.OutlineMaterial);
        _localOutlineObject = new GameObject();
        _localOutlineObject.SetActive(false);
        _localOutlineObject.layer = LayerMask.NameToLayer(Layers.SHADED_OBJECTS);
        // The local position and rotation are set to identity, so the outline sits exactly on this
        // object.
        _localOutlineObject.transform.parent = this.transform;
        _localOutlineObject.transform.localPosition = Vector3.zero;
        _localOutlineObject.transform.localRotation = Quaternion.identity;

        MeshFilter outlineMeshFilter = _localOutlineObject.AddComponent<MeshFilter>();

        MeshRenderer outlineMeshRenderer = _localOutlineObject.AddComponent<MeshRenderer>();
        Mesh usedMesh = _originalMesh;

        // Contextual mesh use only !!
        MultiMeshContextual multiMesh = this.GetComponent<MultiMeshContextual>();
        // Contextual objects with several meshes get one outline child per extra mesh, placed
        // under the main outline object.
        if (multiMesh != null)
        {
            usedMesh = multiMesh.Mesh;
            // List of additional outline meshes
            foreach (MeshFilter multiFilter in multiMesh.MultiMeshes)
            {
                GameObject newOutLineGo = new GameObject();
                newOutLineGo.SetActive(false);
                newOutLineGo.layer = LayerMask.NameToLayer(Layers.SHADED_OBJECTS);
                newOutLineGo.transform.parent = _localOutlineObject.transform;

                MeshFilter newOutlineMeshFilter = newOutLineGo.AddComponent<MeshFilter>();
                MeshRenderer newOutlineMeshRenderer = newOutLineGo.AddComponent<MeshRenderer>();

                newOutlineMeshFilter.mesh = multiFilter.mesh;
                newOutlineMeshRenderer.material = _localOutlineMaterial;
                newOutlineMeshRenderer.castShadows = false;
                newOutlineMeshRenderer.receiveShadows = false;

                // Add show / hide component link
                MeshesToShow showComponent = _localOutlineObject.AddComponent<MeshesToShow>();

                // Setting bi-directionnal mesh filters connections 
                multiFilter.GetComponent<MeshesToShow>().AddMeshFilter(newOutlineMeshFilter);
                // The source mesh's MeshesToShow and a new MeshesToShow on the outline root both
                // record the new outline filter.
                showComponent.AddMeshFilter(newOutlineMeshFilter);

                // Copies the local pose of each extra mesh, so its outline child lines up with it
                // under the outline root.
                newOutLineGo.transform.localRotation = multiFilter.transform.localRotation;
                newOutLineGo.transform.localPosition = multiFilter.transform.localPosition;
                newOutLineGo.transform.localScale = multiFilter.transform.localScale;
            }

            // Add mesh to show component
            MeshesToShow mainObjectShowComponent = _localOutlineObject.AddComponent<MeshesToShow>();
            Debug.Assert(mainObjectShowComponent != null);

            // This branch needs an ActorPartsDescription with head and headTop set. headTop gains
            // an empty MeshFilter, and the head's MeshesToShow records it.
            ActorPartsDescription actorParts = this.GetComponent<ActorPartsDescription>();
            Debug.Assert(actorParts.head != null);
            MeshFilter headMeshFilter = actorParts.head.GetComponentInChildren<MeshFilter>();
            Debug.Assert(headMeshFilter != null);
            MeshFilter componentToShowToHead = actorParts.headTop.AddComponent<MeshFilter>();
            headMeshFilter.GetComponent<MeshesToShow>().AddMeshFilter(componentToShowToHead);
            mainObjectShowComponent.AddMeshFilter(outlineMeshFilter);

            // The outline root lies on this object itself: its pose under it stays the identity, so the
            // object's own pose is not applied twice.
            outlineMeshFilter.transform.localRotation = Quaternion.identity;
            outlineMeshFilter.transform.localPosition = Vector3.zero;
            outlineMeshFilter.transform.localScale = Vector3.one;
        }

        // Runs in both branches; for contextual objects, usedMesh is the MultiMeshContextual mesh
        // instead of _originalMesh.
        outlineMeshFilter.mesh = usedMesh;
        outlineMeshRenderer.material = _localOutlineMaterial;
        outlineMeshRenderer.castShadows = false;
        outlineMeshRenderer.receiveShadows = false;
    }

    /// <summary>
    /// Shows the outline; its factor is taken from the shared value on the next Update.
    /// </summary>
    public void LaunchFeedback()
    {
        _playing = true;
        _timeAccu = 0f;
        _localOutlineObject.SetActive(true);
    }

    /// <summary>
    /// Same as LaunchFeedback, but it writes factor 1 at once; while the outline plays, Update
    /// replaces it with the shared value on the next frame.
    /// </summary>
    public void LaunchFeedbackContinuous()
    {
        _playing = true;
        _timeAccu = 0f;
        _localOutlineMaterial.SetFloat("_OutlineCorrectionFactor", 1f);
        _localOutlineObject.SetActive(true);
    }

    private void OnStartExitScene()
    {
        // Unsubscribes when the exit starts, so OnDestroy later finds no subscription to remove.
        InGameScene.StartExitInGameSceneEvent -= OnStartExitScene;
        _registeredOnExitScene = false;
    }
}
