/// <summary>
/// How a panel sits on the stack.
/// </summary>
public enum PanelType {
  Window,
  Popup,
}
