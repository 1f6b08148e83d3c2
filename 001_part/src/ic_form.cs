/// <summary>
/// Window that loads its icon from the resources tied to this class, then builds an ic_sc from the
/// given argument strings and this form, docked to fill the client area.
/// </summary>
public class ic_form: System.Windows.Forms.Form {
 public ic_form(string [] i_arg_sx) {
  System.ComponentModel.ComponentResourceManager m_resources=new System.ComponentModel.ComponentResourceManager(typeof(ic_form));
  this.Icon=((System.Drawing.Icon) (m_resources.GetObject("$this.Icon")));
  ic_sc m_article=null;
  m_article=new ic_sc(i_arg_sx, this);
  m_article.Dock=System.Windows.Forms.DockStyle.Fill;
  this.Controls.Add(m_article);
 }
}
