/// <summary>
/// Only two panel kinds exist, Window and Popup. Every other name shares one of their values, so an
/// alias compares equal to Window or Popup, and a switch statement or ToString cannot tell the
/// aliases apart.
/// </summary>
public enum PanelType {
  Window,
  Popup,
  // the names the game's panels use
  NormalPanel = Window, Extended = Window, SECONDARY = Window, FullscreenAdditive = Window, Default = Window, Static = Window, WindowPanel = Window, WORLD_MAP = Window, WORLD = Window, REMOVE_UI_SHOW_MAINHUD = Window, PanelWindow = Window, Page = Window, NORMAL = Window, Hud = Window, Base = Window, Viewer = Window, Undefined = Window, UI = Window, Sheet = Window, Panel_1 = Window, LeaderBoard = Window, Large = Window, INFORMATION = Window, HistoryStack = Window, Content = Window,
  POPUP = Popup, Modal = Popup, MODAL = Popup, ModalDismissable = Popup, InfoPopups = Popup, Dialog = Popup, Attention = Popup, Overlay = Popup, Center = Popup,
}
