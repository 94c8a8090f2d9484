using UnityEngine;

/// <summary>
/// Engine values shared by plain classes that are not components.
/// </summary>
public class MonoBehaviourHelper
{
    private static MonoBehaviourHelper _sharedInstance = null;

    public static MonoBehaviourHelper SharedInstance
    {
        get
        {
            if (_sharedInstance == null)
            {
                _sharedInstance = new MonoBehaviourHelper();
            }
            return _sharedInstance;
        }
    }

    /// <summary>
    /// Game time of the current frame, scaled by the time scale; none while the game is paused.
    /// </summary>
    public float DeltaTime()
    {
        return InGameScene.Paused ? 0f : Time.deltaTime;
    }

    /// <summary>
    /// Where value lies between min and max: 0 at min, 1 at max.
    /// </summary>
    public static float Remap(float value, float min, float max)
    {
        return (value - min) / (max - min);
    }
}
