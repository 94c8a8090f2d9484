// Stand-in for the Unity engine: immediate drawing (Graphics, GL) as calls that draw nothing.
namespace UnityEngine
{
    public static class Graphics
    {
        public static void DrawMeshNow(Mesh mesh, Matrix4x4 matrix) { }
    }

    public static class GL
    {
        public static void PushMatrix() { }
        public static void PopMatrix() { }
        public static void LoadOrtho() { }
    }
}
