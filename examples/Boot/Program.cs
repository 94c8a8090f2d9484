// The start: does the engine's part for the boot scene, then runs frames.
using UnityEngine;

public static class Program
{
    public static int Main()
    {
        EngineHost.Reset();
        return 0;
    }
}
