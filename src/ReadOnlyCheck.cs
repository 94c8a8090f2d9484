/*
 * A component with no members, marked with ExecuteInEditMode so it also runs in the editor.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ReadOnlyCheck : MonoBehaviour
{
}
