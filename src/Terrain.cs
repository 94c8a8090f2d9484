/// <summary>
/// The ground, as a hittable: the cursor reports it as terrain and area detections ignore it.
/// </summary>
public class Terrain : Hittable
{
}
