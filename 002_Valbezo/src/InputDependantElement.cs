/*
 * Ties a UI element to one InputStateMachine.EInputType chosen in the Inspector; Refresh receives
 * both the previous and the new input type.
 */
using UnityEngine;

public class InputDependantElement : MonoBehaviour
{
    [SerializeField]
    private InputStateMachine.EInputType _inputType;

    bool _registeredOnInputChangeEvent = false;

    void Awake()
    {
    }

    void OnDestroy()
    {
    }

    public void Init()
    {
    }

    public void Refresh(InputStateMachine.EInputType oldInputType, InputStateMachine.EInputType newInputType)
    {
    }
}
