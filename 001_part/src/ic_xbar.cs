/// <summary>
/// Horizontal scroll bar with the Selectable style turned off, so it cannot receive focus.
/// </summary>
public class ic_xbar: System.Windows.Forms.HScrollBar {
 public ic_xbar() {
  this.SetStyle(System.Windows.Forms.ControlStyles.Selectable, false);
 }
}
