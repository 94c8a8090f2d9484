using System;

/// <summary>
/// Scene flow of the framework: the scenes to go to next, in order.
/// </summary>
public class FlowSystem
{
    public void Queue(ESceneList scene)
    {
        throw new NotImplementedException();
    }
}
