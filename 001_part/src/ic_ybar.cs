/// <summary>
/// Vertical scroll bar with the Selectable style turned off, so it cannot receive focus.
/// </summary>
public class ic_ybar: System.Windows.Forms.VScrollBar {
 public ic_ybar() {
  this.SetStyle(System.Windows.Forms.ControlStyles.Selectable, false);
 }
}
