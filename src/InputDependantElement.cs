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
        InputStateMachine.inputHasChanged += Refresh;
        _registeredOnInputChangeEvent = true;
        Init();
    }

    void OnDestroy()
    {
        if (_registeredOnInputChangeEvent)
        {
            InputStateMachine.inputHasChanged -= Refresh;
            _registeredOnInputChangeEvent = false;
        }
    }

    public void Init()
    {
        Refresh(InputStateMachine.CurrentInputType, InputStateMachine.CurrentInputType);
    }

    public void Refresh(InputStateMachine.EInputType oldInputType, InputStateMachine.EInputType newInputType)
    {
        gameObject.SetActive(newInputType == _inputType);
    }
}
