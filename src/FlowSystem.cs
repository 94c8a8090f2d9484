using System.Collections.Generic;

/// <summary>
/// Scene flow of the framework: the scenes to go to next, in order.
/// </summary>
public class FlowSystem
{
    private List<ESceneList> _scenes = new List<ESceneList>();

    public bool HasNext
    {
        get
        {
            return _scenes.Count > 0;
        }
    }

    public void Queue(ESceneList scene)
    {
        _scenes.Add(scene);
    }

    public ESceneList Next()
    {
        ESceneList scene = _scenes[0];
        _scenes.RemoveAt(0);
        return scene;
    }
}
