using UnityEngine;

public class ValbezoGameInitializer : MonoBehaviour
{
    public GameObject valbezoGamePrefab;


    /// <summary>
    /// The game prefab is created only when no object tagged ValbezoGame exists, so reloading the
    /// boot scene does not duplicate it. The parent is destroyed in both cases.
    /// </summary>
    private void Awake()
    {
        GameObject existingGame = GameObject.FindGameObjectWithTag(Tags.ValbezoGame);
        if (existingGame == null)
        {
            TimeAccel.Init();
            GameObject instance = (GameObject) Instantiate(valbezoGamePrefab);
            DontDestroyOnLoad(instance);
        }

        DestroyObject(transform.parent.gameObject);
    }
}
