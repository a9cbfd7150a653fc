/*
 * An immutable record pairing a panel with its PanelType and a darken-background flag.
 */
namespace BelsaNex.ClientUnity.Activity.Panel {
  public class PanelData {

    private readonly IPanel panel;
    private readonly PanelType type;
    private readonly bool darkenBackground;

    public IPanel Panel {
      get { return panel; }
    }

    public PanelType Type {
      get { return type; }
    }

    public bool DarkenBackground {
      get { return darkenBackground; }
    }
    
    /// <summary>
    /// Defaults to PanelType.Window, and through the next constructor to darkenBackground true.
    /// </summary>
    public PanelData(IPanel panel) : this(panel, PanelType.Window) {}

    public PanelData(IPanel panel, PanelType type) : this(panel, type, true) {}

    public PanelData(IPanel panel, PanelType type, bool darkenBackground) {
      this.panel = panel;
      this.type = type;
      this.darkenBackground = darkenBackground;
    }
  }
}
