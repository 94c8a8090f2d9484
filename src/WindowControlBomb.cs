/// <summary>
/// The bomb of the bomb control window, a hittable that area detections ignore.
/// </summary>
public class WindowControlBomb : Hittable
{
}
