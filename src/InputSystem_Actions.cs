using UnityEngine.InputSystem;

/// <summary>
/// The project's input actions. In the engine this class is generated from the input actions asset;
/// here its Player map is built in code: Move from W/A/S/D, Sprint on left Shift, Interact on E.
/// </summary>
public class InputSystem_Actions
{
    private readonly InputActionMap playerMap = new InputActionMap("Player");

    public InputSystem_Actions()
    {
        Player = new PlayerActions(playerMap);
    }

    public PlayerActions Player { get; }

    public void Enable()
    {
        playerMap.Enable();
    }

    public void Disable()
    {
        playerMap.Disable();
    }

    public class PlayerActions
    {
        private readonly InputActionMap map;

        public InputAction Move { get; }
        public InputAction Sprint { get; }
        public InputAction Interact { get; }

        public PlayerActions(InputActionMap map)
        {
            this.map = map;

            Move = map.AddAction("Move", InputActionType.Value);
            Move.AddCompositeBinding("2DVector")
                .With("Up", "<Keyboard>/w")
                .With("Down", "<Keyboard>/s")
                .With("Left", "<Keyboard>/a")
                .With("Right", "<Keyboard>/d");

            Sprint = map.AddAction("Sprint", InputActionType.Button, "<Keyboard>/leftShift");
            Interact = map.AddAction("Interact", InputActionType.Button, "<Keyboard>/e");
        }

        public void Enable()
        {
            map.Enable();
        }

        public void Disable()
        {
            map.Disable();
        }
    }
}
